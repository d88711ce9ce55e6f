/*
 * Builds in code the prefabs and objects that two scenes would hold: "main", with the game's
 * player, match, floor, wall, turning platform and enemy, and "lab", with a Spieler player and the
 * prototype rigs. Each Build method makes its prefabs first, because StartNetwork copies
 * playerPrefab and matchPrefab into the NetworkManager and TestNetworkSetup. The menu and the
 * lobby clients come next, then the scene objects. Every object goes through Make, which parents
 * and places an object before adding its components; Box and Ui wrap it for collider boxes and UI
 * elements. The props list collects what Game.Screen reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mirror;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the Unity editor would hold: the prefabs and the objects of the two scenes, "main" (the
    /// game) and "lab" (the props and the surface-movement prototypes). Art and sounds are blank
    /// placeholders.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Snap, Jump and CharacterIK get this layer as the mask 1 &lt;&lt; 8 = 256.
        /// </summary>
        public const int PlayerLayer = 8;

        /// <summary>
        /// Must be set before StartNetwork, which hands it to the NetworkManager.
        /// </summary>
        public GameObject playerPrefab;
        public GameObject matchPrefab;
        public NetworkManager networkManager;
        public TestNetworkSetup networkSetup;
        public Menu menu;
        public GenerateServerList serverBrowser;
        public Text fpsText;
        public Text pingText;
        /// <summary>
        /// The objects Game.Screen lists with PropState; the floor, the wall and the lab's
        /// TestestPlatform are not in it.
        /// </summary>
        public readonly List<GameObject> props = new List<GameObject>();

        /// <summary>The scene of the game: the network start, the menu, the lobby clients, a floor, a
        /// wall, a turning platform and an enemy.</summary>
        public static Scene BuildMain(string role, int lobbyPort)
        {
            // Both prefabs exist before StartNetwork reads them.
            var scene = new Scene { playerPrefab = Player(), matchPrefab = Match() };
            scene.StartNetwork(role);
            scene.BuildMenu(lobbyPort);
            // Centred at y -0.5 with height 1, so the floor's top is at y 0.
            Box(null, "Floor", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
            // Centred at y 2 with height 4, so the wall spans y 0 to 4 at x -3 and runs 20 units
            // along z.
            Box(null, "Wall", new Vector3(-3, 2, 0), new Vector3(1, 4, 20));
            // A platform floating to the right of the start, its top two units above the floor.
            GameObject platform = TurningPlatform("TurningPlatform", new Vector3(7, 1.75f, 0));
            // Resized from TurningPlatform's 8 by 1 by 8 to 6 by 0.5 by 6; half of 0.5 above the
            // centre's 1.75 gives the top at 2.
            platform.GetComponent<BoxCollider>().size = new Vector3(6, 0.5f, 6);
            scene.props.Add(platform);
            // Placed 60 units down z from the start.
            scene.props.Add(Enemy(new Vector3(0, 1.5f, 60)));
            return scene;
        }

        /// <summary>The lab: the props and the prototype rigs, each beside the platform or surface it
        /// needs. The player here is the SpielerController prototype.</summary>
        public static Scene BuildLab(string role, int lobbyPort)
        {
            var scene = new Scene { matchPrefab = Match() };
            // The lab's player comes from the "Spieler" prefab, not from Player(), so it has no
            // Hub.
            scene.playerPrefab = Engine.Prefab("Spieler");
            scene.playerPrefab.transform.position = new Vector3(0, 1, -10);
            scene.playerPrefab.AddComponent<NetworkIdentity>();
            // Components go on before StartNetwork hands the prefab on, so the player carries
            // them.
            scene.playerPrefab.AddComponent<Rigidbody>().drag = 1;
            scene.playerPrefab.AddComponent<SpielerController>();
            scene.StartNetwork(role);
            scene.BuildMenu(lobbyPort);
            Box(null, "Floor", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
            List<GameObject> p = scene.props;

            // An 8 by 1 by 8 box at y 0.5, so its top is at y 1.
            GameObject platform = TurningPlatform("TurningPlatform", new Vector3(0, 0.5f, 0));
            p.Add(platform);
            // A unit cube at y 1.5 rests its bottom on the platform's top at y 1 and is given the
            // platform as platt.
            GameObject cube = Box(null, "RidingCube", new Vector3(0, 1.5f, 3), Vector3.one, typeof(NetworkIdentity), typeof(testCube));
            cube.GetComponent<testCube>().platt = platform.transform;
            p.Add(cube);
            GameObject spinner = Box(null, "Spinner", new Vector3(-8, 1, 8), Vector3.one, typeof(SpinFree));
            spinner.GetComponent<SpinFree>().spin = true;
            // SpinFree is switched on with speed 90.
            spinner.GetComponent<SpinFree>().speed = 90;
            p.Add(spinner);
            p.Add(Enemy(new Vector3(0, 3, 30)));
            GameObject ball = Make(null, "PhysicsBall", new Vector3(8, 1, 8), typeof(SphereCollider), typeof(Rigidbody), typeof(NetworkIdentity), typeof(physicalNetObject));
            // Starts rolling at 0.5 along x.
            ball.GetComponent<Rigidbody>().velocity = new Vector3(0.5f, 0, 0);
            p.Add(ball);
            GameObject animated = Make(null, "AnimatedProp", new Vector3(8, 1, -8), typeof(Animator), typeof(Rigidbody), typeof(NetworkIdentity), typeof(ClientAnimator));
            // The prop's Animator has one state, "HitShot", one unit long, with a HitShot_Stop
            // behaviour.
            animated.GetComponent<Animator>().states = new[] { new AnimatorState { name = "HitShot", length = 1, behaviour = ScriptableObject.CreateInstance<HitShot_Stop>() } };
            animated.GetComponent<Rigidbody>().drag = 1;
            animated.GetComponent<Rigidbody>().angularDrag = 1;
            var clientAnimator = animated.GetComponent<ClientAnimator>();
            clientAnimator.useAnimatedMovement = true;
            clientAnimator.usePhysicalMovement = true;
            // Both axes are 0.01 on a single axis: y for rotation, z for movement.
            clientAnimator.rotationAxis = new Vector3(0, 0.01f, 0);
            clientAnimator.moveAxis = new Vector3(0, 0, 0.01f);
            p.Add(animated);

            // The rigs on the turning platform (its top is at y 1).
            GameObject relativ = Make(null, "relativPosition", new Vector3(2, 2, 0), typeof(relativPosition));
            // Make places children by local position, so each child sits 0.5 above its rig.
            relativ.GetComponent<relativPosition>().spine = Make(relativ.transform, "Spine", new Vector3(0, 0.5f, 0)).transform;
            relativ.GetComponent<relativPosition>().makeRelative = true;
            relativ.GetComponent<relativPosition>().doRayCast = true;
            p.Add(relativ);
            GameObject toObject = Make(null, "relativeToObject", new Vector3(-2, 2, 0), typeof(relativeToObject));
            toObject.GetComponent<relativeToObject>().relativeTo = platform.transform;
            toObject.GetComponent<relativeToObject>().upperBody = Make(toObject.transform, "UpperBody", new Vector3(0, 0.5f, 0)).transform;
            p.Add(toObject);
            GameObject look = Make(null, "lookctrltest", new Vector3(0, 2, -2), typeof(lookctrltest));
            look.GetComponent<lookctrltest>().platt = platform.transform;
            // The rig is its own uppperBody.
            look.GetComponent<lookctrltest>().uppperBody = look.transform;
            p.Add(look);

            // testest turns its own platform and walks on it by the Vertical and Horizontal axes; its
            // rays start from itself, so it is its own hips.
            GameObject plattform = Box(null, "TestestPlatform", new Vector3(15, 0.5f, 0), new Vector3(10, 1, 10));
            GameObject testestRig = Make(null, "testest", new Vector3(15, 2, 0), typeof(testest));
            var rig = testestRig.GetComponent<testest>();
            rig.platt = plattform.transform;
            rig.hips = testestRig.transform;
            rig.spine = Make(rig.hips, "Spine", new Vector3(0, 0.5f, 0)).transform;
            rig.turnSurface = true;
            // Set with turnSurface true; both feed the testest rig.
            rig.plattRotation = new Vector3(0, 0.5f, 0);
            p.Add(testestRig);

            // rotationTest stands on the floor; its mouse look turns c.
            GameObject rotation = Make(null, "rotationTest", new Vector3(-10, 1, 0), typeof(rotationTest));
            // B sits at the rig's origin, C 0.5 above it.
            rotation.GetComponent<rotationTest>().b = Make(rotation.transform, "B", Vector3.zero).transform;
            rotation.GetComponent<rotationTest>().c = Make(rotation.transform, "C", new Vector3(0, 0.5f, 0)).transform;
            p.Add(rotation);

            // A 4 by 4 box whose top is at y 1, carrying relativeLerp.
            GameObject lerp = Box(null, "relativeLerp", new Vector3(-15, 0.5f, 0), new Vector3(4, 1, 4), typeof(relativeLerp));
            lerp.GetComponent<relativeLerp>().rotateSurface = true;
            lerp.GetComponent<relativeLerp>().rotateAxis = new Vector3(0, 1, 0);
            // Offsets are local to the box at y 0.5, so the two cubes sit at world y 1.5, one unit
            // either side along x.
            lerp.GetComponent<relativeLerp>().targetCube = Make(lerp.transform, "TargetCube", new Vector3(1, 1, 0)).transform;
            lerp.GetComponent<relativeLerp>().testCube = Make(lerp.transform, "TestCube", new Vector3(-1, 1, 0)).transform;
            p.Add(lerp);

            GameObject fb = Make(null, "fbtest", new Vector3(-15, 1, 8), typeof(fbtest));
            // The child sits one unit along x from fbtest.
            fb.GetComponent<fbtest>().child = Make(fb.transform, "Child", new Vector3(1, 0, 0)).transform;
            p.Add(fb);
            return scene;
        }

        void StartNetwork(string role)
        {
            // Both network parts share one object, so setup and manager are found together.
            GameObject manager = Make(null, "NetworkManager", Vector3.zero, typeof(NetworkManager), typeof(TestNetworkSetup));
            networkManager = manager.GetComponent<NetworkManager>();
            // playerPrefab must already be built; both Build methods make it first.
            networkManager.playerPrefab = playerPrefab;
            networkSetup = manager.GetComponent<TestNetworkSetup>();
            networkSetup.netManager = networkManager;
            networkSetup.matchPrefab = matchPrefab;
            // "server" sets isDedicated and "host" sets isHost; "client" leaves both false.
            networkSetup.isDedicated = role == "server";
            networkSetup.isHost = role == "host";
        }

        // The menu canvas with the server browser, the frame rate and ping texts, and the lobby clients.
        void BuildMenu(int lobbyPort)
        {
            GameObject canvas = Make(null, "Canvas_Menu", Vector3.zero, typeof(RectTransform), typeof(Menu));
            menu = canvas.GetComponent<Menu>();
            menu.mainSlider = Make(canvas.transform, "Slider", Vector3.zero, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
            // The slider starts at 1, the value Screen prints until something changes it.
            menu.mainSlider.value = 1;
            menu.quitWindow = Make(canvas.transform, "QuitWindow", Vector3.zero, typeof(RectTransform));
            // The quit window starts closed, and "menu quit" flips it.
            menu.quitWindow.SetActive(false);

            GameObject browser = Make(canvas.transform, "ServerBrowser", Vector3.zero, typeof(RectTransform), typeof(GenerateServerList));
            serverBrowser = browser.GetComponent<GenerateServerList>();
            // serverTestCount is set to 3.
            serverBrowser.serverTestCount = 3;
            // The serializer gives a scene's public array an empty array, never null.
            serverBrowser.serverSelection = new ServerSelection[0];
            serverBrowser.serverList = Make(browser.transform, "ServerList", Vector3.zero, typeof(RectTransform));
            // The titles panel is the server list's first child; Screen skips it by this name, so
            // the rows count from 1.
            Make(serverBrowser.serverList.transform, "Panel_Titles", Vector3.zero, typeof(RectTransform), typeof(Text));
            // The row prefab each listed server copies; ServerSelection is what Screen and "menu
            // select" read on a row.
            serverBrowser.server = Engine.Prefab("Panel_Server");
            serverBrowser.server.AddComponent<ServerSelection>();

            fpsText = Make(canvas.transform, "FPSText", Vector3.zero, typeof(RectTransform), typeof(Text), typeof(FPSViewer)).GetComponent<Text>();
            pingText = Make(canvas.transform, "PingText", Vector3.zero, typeof(RectTransform), typeof(Text), typeof(PingViewer)).GetComponent<Text>();

            GameObject lobby = Make(null, "Lobby", Vector3.zero, typeof(UploadData), typeof(DownloadData));
            // Both lobby clients talk to this machine on lobbyPort; the download address adds the
            // GetServers path.
            lobby.GetComponent<UploadData>().url = "http://127.0.0.1:" + lobbyPort + "/";
            lobby.GetComponent<DownloadData>().url = "http://127.0.0.1:" + lobbyPort + "/GetServers";
        }

        static GameObject TurningPlatform(string name, Vector3 position)
        {
            // An 8 by 1 by 8 collider that turns about y at 0.5; callers move it and may resize
            // it.
            GameObject platform = Box(null, name, position, new Vector3(8, 1, 8), typeof(NetworkIdentity), typeof(rotateCollider));
            platform.GetComponent<rotateCollider>().rotationAxis = new Vector3(0, 0.5f, 0);
            return platform;
        }

        static GameObject Enemy(Vector3 position)
        {
            // A 3 by 3 by 3 box tagged "Enemy", with an Explosion particle system at its centre.
            GameObject enemy = Box(null, "Enemy", position, new Vector3(3, 3, 3), typeof(Enemy));
            enemy.tag = "Enemy";
            Make(enemy.transform, "Explosion", Vector3.zero, typeof(ParticleSystem));
            return enemy;
        }

        /// <summary>The player prefab with every child path and component the scripts look up.</summary>
        static GameObject Player()
        {
            GameObject player = Engine.Prefab("Player");
            player.transform.position = new Vector3(0, 1, 0);
            player.tag = "Player";
            // The layer matches the masks below, which keep a player's own scans and foot rays off
            // its own colliders.
            player.layer = PlayerLayer;
            // UserInput runs first and InputRecovery last; the network input comes before the
            // parts that read it, the gun after the control center that triggers it.
            foreach (Type type in new[]
            {
                typeof(UserInput), typeof(Hub), typeof(NetworkIdentity), typeof(NetworkPlayerSetup),
                typeof(NetworkInputControl), typeof(NetworkInputShot), typeof(NetworkInputDamage), typeof(NetworkInputRespawn),
                typeof(Rigidbody), typeof(ConstantForce), typeof(BoxCollider), typeof(AudioSource), typeof(AudioSource),
                typeof(AimIK), typeof(AimController), typeof(Life), typeof(CharacterControlCenter), typeof(Fly), typeof(Snap),
                typeof(LookControl), typeof(RootFollowLook), typeof(MagnetSwitch), typeof(Jump), typeof(CameraManager),
                typeof(Gun), typeof(NetworkOutputControl), typeof(NetworkOutputUserInputMap), typeof(PlayerGUI),
                typeof(PlayerPoints), typeof(PlayerRagdoll), typeof(PlayerColor), typeof(CharacterVFX), typeof(CharacterSFX),
                typeof(CollisionReaction), typeof(Transponder), typeof(InputRecovery),
            })
            {
                // Added one at a time in list order; the two AudioSource entries give the player
                // two sources, both of which Screen drains.
                player.AddComponent(type);
            }
            // 0.8 wide and 2 tall around the player's origin at y 1, so its bottom is at y 0.
            player.GetComponent<BoxCollider>().size = new Vector3(0.8f, 2, 0.8f);
            player.GetComponent<Snap>().ignoreScanLayers = 1 << PlayerLayer;
            player.GetComponent<Jump>().ignoreScanLayers = 1 << PlayerLayer;

            // The animator and IK parts live on this child; every body and rig object below is
            // placed under it.
            GameObject animated = Make(player.transform, "Animated", Vector3.zero, typeof(Animator), typeof(AnimationCenter), typeof(CharacterIK), typeof(IKRotationLimitSetup));
            Transform a = animated.transform;
            var animator = animated.GetComponent<Animator>();
            // "HandL_Fingers" is the layer whose weight Game.Describe reads by name.
            animator.layers = new[] { "Base Layer", "HandL_Fingers", "FootL", "FootR" };
            // The one state, "Jump" driven by the "jump" parameter, is what Game.Describe checks.
            animator.states = new[] { new AnimatorState { name = "Jump", parameter = "jump", behaviour = ScriptableObject.CreateInstance<JumpBehaviour>() } };
            animated.GetComponent<CharacterIK>().excludeRayColliders = 1 << PlayerLayer;

            // The body meshes come first, so a search for the player's renderer finds the body.
            Make(a, "Mesh", Vector3.zero, typeof(MeshRenderer)).transform.localScale = new Vector3(0.6f, 1.9f, 0.4f);
            var color = player.GetComponent<PlayerColor>();
            color.color = new Color(0.2f, 0.6f, 1f);
            // One region in front of the body and one behind it at z 0.21 and -0.21; Screen prints
            // both materials' colours.
            color.ColorRegion1 = Make(a, "ColorRegion1", new Vector3(0, 0.3f, 0.21f), typeof(MeshRenderer));
            color.ColorRegion2 = Make(a, "ColorRegion2", new Vector3(0, 0.3f, -0.21f), typeof(MeshRenderer));

            Transform look = Make(a, "IK_LookController", new Vector3(0, 0.6f, 0)).transform;
            Transform cameraSystem = Make(look, "CameraSystem", Vector3.zero).transform;
            GameObject tps = Make(Make(cameraSystem, "CameraHead", Vector3.zero).transform, "TPSCamera", new Vector3(0.4f, 0.4f, -3), typeof(Camera));
            GameObject fps = Make(cameraSystem, "FPSCamera", new Vector3(0, 0.1f, 0.2f), typeof(Camera));
            // Both cameras carry the MainCamera tag, but only TPSCamera starts enabled.
            tps.tag = fps.tag = "MainCamera";
            fps.GetComponent<Camera>().enabled = false;
            // The look-at point is 10 units ahead of the look controller, with a Crosshair
            // renderer on it.
            Make(Make(look, "IKH_LookAt", new Vector3(0, 0, 10)).transform, "Crosshair", Vector3.zero, typeof(MeshRenderer));

            Transform hips = Make(a, "Hips", Vector3.zero, typeof(Rigidbody)).transform;
            Transform spine = Make(hips, "Spine", new Vector3(0, 0.2f, 0), typeof(Rigidbody), typeof(RotationLimitAngle)).transform;
            Transform spine1 = Make(spine, "Spine1", new Vector3(0, 0.2f, 0), typeof(RotationLimitAngle)).transform;
            // Hips and Spine carry kinematic Rigidbodies; Spine1 has none.
            foreach (Rigidbody bone in new[] { hips, spine }.Select(t => t.GetComponent<Rigidbody>())) bone.isKinematic = true;
            // The AimIK bones are Spine then Spine1, each with its RotationLimitAngle.
            player.GetComponent<AimIK>().solver.bones = new[] { spine, spine1 }
                .Select(t => new Bone { rotationLimit = t.GetComponent<RotationLimitAngle>() }).ToArray();
            Transform leftArm = Make(Make(spine1, "LeftShoulder", new Vector3(-0.2f, 0.2f, 0)).transform, "LeftArm", new Vector3(-0.15f, 0, 0)).transform;
            Make(Make(leftArm, "LeftForeArm", new Vector3(-0.25f, 0, 0)).transform, "LeftHand", new Vector3(-0.25f, 0, 0));
            Transform rightArm = Make(Make(spine1, "RightShoulder", new Vector3(0.2f, 0.2f, 0)).transform, "RightArm", new Vector3(0.15f, 0, 0)).transform;
            Transform rightHand = Make(Make(rightArm, "RightForeArm", new Vector3(-0.05f, -0.25f, 0.1f)).transform, "RightHand", new Vector3(0, -0.1f, 0.25f)).transform;
            // The weapon's AudioSource is the third source Game.Describe drains.
            GameObject weapon = Make(rightHand, "Gun_Prototype", new Vector3(0, 0, 0.1f), typeof(AudioSource));
            var gun = player.GetComponent<Gun>();
            gun.weapon = weapon;
            // The muzzle is 0.4 ahead of the weapon; Game.SendRemote casts the joined player's
            // shots from it.
            gun.muzzle = Make(weapon.transform, "Muzzle", new Vector3(0, 0.05f, 0.4f)).transform;
            Make(weapon.transform, "GunCrosshair", new Vector3(0, 0.1f, 0.2f), typeof(MeshRenderer));
            Make(weapon.transform, "gunHandleGear", new Vector3(0, -0.05f, 0.1f));
            gun.bullet = LaserBullet();
            gun.laserShotSound = new AudioClip("laserShot (blank)");
            foreach (string side in new[] { "Left", "Right" })
            {
                float x = side == "Left" ? -0.15f : 0.15f;
                // Each side gets a leg chain under Hips: UpLeg 0.1 below, then Leg and Foot 0.4
                // lower each, offset 0.15 to the side.
                Make(Make(Make(hips, side + "UpLeg", new Vector3(x, -0.1f, 0)).transform, side + "Leg", new Vector3(0, -0.4f, 0)).transform, side + "Foot", new Vector3(0, -0.4f, 0));
                // "Left" lower-cased gives the name "leftFoot_Fly_Ray", half a unit below the
                // body's origin.
                Make(a, side.ToLowerInvariant() + "Foot_Fly_Ray", new Vector3(x, -0.5f, 0));
            }

            Make(a, "OneAxeHip", Vector3.zero);
            Make(a, "OneAxeSpine1", new Vector3(0, 0.4f, 0));
            Make(a, "RaycastOrigin", new Vector3(0, 0.6f, 0));
            Transform rig = Make(a, "Rig", Vector3.zero).transform;
            // Each hand handle has its elbow handle as a child; the foot handles sit 0.9 below the
            // rig.
            Make(Make(Make(rig, "Rig_LeftArm", Vector3.zero).transform, "IKH_leftHand", new Vector3(-0.85f, 0.6f, 0)).transform, "IKH_leftElbow", new Vector3(0.3f, 0, -0.2f));
            Make(Make(Make(rig, "Rig_RightArm", Vector3.zero).transform, "IKH_rightHand", new Vector3(0.3f, 0.25f, 0.35f)).transform, "IKH_rightElbow", new Vector3(-0.1f, 0, -0.2f));
            Make(Make(rig, "Rig_LeftLeg", Vector3.zero).transform, "IKH_leftFoot", new Vector3(-0.15f, -0.9f, 0));
            Make(Make(rig, "Rig_RightLeg", Vector3.zero).transform, "IKH_rightFoot", new Vector3(0.15f, -0.9f, 0));

            var vfx = player.GetComponent<CharacterVFX>();
            vfx.jetpackEnd = Make(a, "JetpackEnd", new Vector3(0, 0.1f, -0.35f)).transform;
            // The jetpack and friction particle systems hang off the player root, not the Animated
            // child.
            vfx.jetpack_Engine = Make(player.transform, "Jetpack_Engine", Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            vfx.leftHand_Friction = Make(player.transform, "LeftHand_Friction", Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            vfx.rightHand_Friction = Make(player.transform, "RightHand_Friction", Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            vfx.leftFoot_Friction = Make(player.transform, "LeftFoot_Friction", Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            vfx.rightFoot_Friction = Make(player.transform, "RightFoot_Friction", Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

            var sfx = player.GetComponent<CharacterSFX>();
            sfx.jetpack_Start = new AudioClip("jetpack_Start (blank)");
            sfx.jetpack_Loop = new AudioClip("jetpack_Loop (blank)");
            sfx.jetpack_End = new AudioClip("jetpack_End (blank)");
            sfx.snap = new AudioClip("snap (blank)");
            sfx.unSnap = new AudioClip("unSnap (blank)");

            var gui = player.GetComponent<PlayerGUI>();
            gui.snapSurfacePoint = Make(player.transform, "SnapSurfacePoint", Vector3.zero, typeof(MeshRenderer));
            // The HUD goes under the player, so each player copy carries its own.
            BuildHud(player.transform, gui);
            return player;
        }

        // The HUD canvas under EventSystem, with the paths PlayerGUI looks up.
        static void BuildHud(Transform player, PlayerGUI gui)
        {
            // Gives the path "EventSystem/Canvas" that Game.Hud looks up.
            Transform canvas = Ui(Ui(player, "EventSystem"), "Canvas");
            Transform stats = Ui(canvas, "Panel_CharacterStats");
            Transform left = Ui(stats, "Left");
            Transform health = Ui(left, "Health", typeof(Image));
            health.GetComponent<Image>().color = new Color(0.2f, 0.8f, 0.2f);
            // The bar starts 200 wide and 30 high; Screen prints its width.
            Ui(health, "Healthbar", typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(200, 30);
            Ui(Ui(left, "Mode"), "Text", typeof(Text));
            Transform stabilizer = Ui(left, "Stabilizer", typeof(Image));
            stabilizer.GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f);
            Ui(stabilizer, "Text", typeof(Text));
            Ui(Ui(stats, "Speed"), "Speedbar", typeof(Image));
            Ui(Ui(canvas, "Elimination"), "Text", typeof(Text));
            // One PlayerScore text, so a fresh HUD lists a single score.
            Ui(Ui(canvas, "Score"), "PlayerScore", typeof(Text));
            Ui(Ui(canvas, "GameOver"), "Text", typeof(Text));
            Ui(Ui(canvas, "Respawn"), "Text", typeof(Text));
            Transform target = Ui(canvas, "Target", typeof(Image));
            Ui(target, "Text", typeof(Text));
            // PlayerGUI gets the Target panel, whose text Game.Hud prints.
            gui.target = target.gameObject;
        }

        static GameObject LaserBullet()
        {
            GameObject bullet = Engine.Prefab("LaserBullet");
            // The line renderer starts disabled.
            bullet.AddComponent<LineRenderer>().enabled = false;
            // Each shot's hit effect copies the "ShotHit" prefab, which carries an AudioSource and
            // both hit sounds.
            bullet.AddComponent<LaserBullet>().hitShotFX = Engine.Prefab("ShotHit");
            GameObject hit = bullet.GetComponent<LaserBullet>().hitShotFX;
            hit.AddComponent<AudioSource>();
            hit.AddComponent<ShotHit>().defaultHitSound = new AudioClip("laserHit_Environment (blank)");
            hit.GetComponent<ShotHit>().playerHitSound = new AudioClip("laserHit_Player (blank)");
            return bullet;
        }

        /// <summary>The match: Deathmatch and its respawn parts, with four start positions.</summary>
        static GameObject Match()
        {
            GameObject match = Engine.Prefab("Match");
            match.AddComponent<NetworkIdentity>();
            var deathmatch = match.AddComponent<Deathmatch>();
            // Three points win the match.
            deathmatch.winnerPoints = 3;
            deathmatch.startpositionsGroup = Make(match.transform, "StartPositions", Vector3.zero);
            // Four start positions at (±5, 1, ±5) under one group.
            foreach (Vector3 position in new[] { new Vector3(5, 1, 5), new Vector3(-5, 1, 5), new Vector3(5, 1, -5), new Vector3(-5, 1, -5) })
            {
                Make(deathmatch.startpositionsGroup.transform, "StartPosition", position);
            }
            // The three respawn parts each get the match's Deathmatch.
            deathmatch._respawnOnRestartPlayers = match.AddComponent<RespawnOnRestartPlayers>();
            deathmatch._respawnOnRestartPlayers._deathmatch = deathmatch;
            match.AddComponent<Respawn>()._deathmatch = deathmatch;
            match.AddComponent<RespawnDeadPlayers>()._deathmatch = deathmatch;
            return match;
        }

        static GameObject Box(Transform parent, string name, Vector3 position, Vector3 size, params Type[] components)
        {
            // BoxCollider and MeshRenderer come first, then any extra components.
            GameObject box = Make(parent, name, position, new[] { typeof(BoxCollider), typeof(MeshRenderer) }.Concat(components).ToArray());
            box.GetComponent<BoxCollider>().size = size;
            return box;
        }

        static Transform Ui(Transform parent, string name, params Type[] components) =>
            Make(parent, name, Vector3.zero, new[] { typeof(RectTransform) }.Concat(components).ToArray()).transform;

        /// <summary>A new object under parent, placed before its components come alive.</summary>
        public static GameObject Make(Transform parent, string name, Vector3 localPosition, params Type[] components)
        {
            // Only RectTransform goes to the constructor, because it takes the place of the
            // Transform and must be there from creation.
            var g = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
            // With worldPositionStays false the local values are kept; a null parent puts the
            // object at the root, so its local position is also its world position.
            g.transform.SetParent(parent, false);
            g.transform.localPosition = localPosition;
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) g.AddComponent(type);
            return g;
        }
    }
}
