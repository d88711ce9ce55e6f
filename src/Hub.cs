/*
 * Acts as the shared reference point for one character. Awake finds its cameras, bones and helper
 * transforms by fixed hierarchy paths, collects its components from this object or the Animated
 * child, and gives most of them a back-reference to this Hub. After that, components reach each
 * other through _hub instead of looking each other up. Start then finds the scene's menu canvas
 * and match object by name and caches their Menu and Deathmatch components. Unity does not fix the
 * Awake order between components, so code that reads _hub should run from Start onward.
 */
using UnityEngine;

public class Hub : MonoBehaviour
{

    [Space]
    [Header("Character Main GameObjects")]
    public Camera tpsCam;
    public Camera fpsCam;
    public Transform cameraSystem;
    public Transform animated;
    public Transform lookController;
    /// <summary>
    /// Awake never fills aimIKend, the two foot IK handles, _simpleIKSolver or _rotationLimitAngle,
    /// so they hold only what the inspector assigns.
    /// </summary>
    public Transform aimIKend;
    public Transform lookAtTarget;
    public Transform spine;
    public Transform spine1;
    public Transform hips;
    public Transform oneAxisHip;
    public Transform oneAxisSpine1;
    public Transform leftFoodIKHandle;
    public Transform rightFoodIKHandle;
    public Transform rayCastOrigin;
    public Transform rightHand;
    public Transform rig;

    public GameObject menu;
    public GameObject deathmatch;

    [Space]
    [Header("Character Scritps")]
    public UserInput _userInput;
    public Animator _animator;
    public Fly _fly;
    public Snap _snap;
    public Rigidbody _rigidbody;
    public RootFollowLook _rootFollowLook;
    public SimpleIKSolver _simpleIKSolver;
    public CameraManager _cameraManager;
    public CharacterControlCenter _characterConrolCenter;
    public AnimationCenter _animationCenter;
    public ConstantForce _constantForce;
    public Gun _gun;
    public CharacterVFX _characterVFX;
    public Life _life;
    public CharacterIK _characterIK;
    public LookControl _lookControl;
    public NetworkInputControl _networkInputControl;
    public NetworkOutputControl _networkOutputControl;
    public RootMotion.FinalIK.AimIK _aimIK;
    public RootMotion.FinalIK.AimController _aimController;
    public PlayerGUI _playerGUI;
    public PlayerPoints _playerPoints;
    public NetworkPlayerSetup _networkPlayerSetup;
    public PlayerRagdoll _playerRagdoll;
    public Jump _jump;
    public CollisionReaction _collisionReaction;
    public RootMotion.FinalIK.RotationLimitAngle _rotationLimitAngle;
    public InputRecovery _inputRecovery;
    public MagnetSwitch _magnetSwitch;
    public PlayerColor _playerColor;
    public NetworkOutputUserInputMap _networkOutputInputMap;
    public NetworkInputShot _networkInputShot;
    public NetworkInputDamage _networkInputDamage;
    public NetworkInputRespawn _networkInputRespawn;
    public Menu _menu;
    public Deathmatch _deathmatch;
    public CharacterSFX _characterSFX;
    public Mirror.NetworkIdentity _networkIdentity;
    public Transponder _transponder;




    void Awake()
    {
        // transform.Find searches relative to this object and returns null for a missing path.
        // That null is dereferenced at once here, so a renamed camera throws in Awake instead of
        // leaving tpsCam null.
        tpsCam = transform.Find("Animated/IK_LookController/CameraSystem/CameraHead/TPSCamera").GetComponent<Camera>();
        fpsCam = transform.Find("Animated/IK_LookController/CameraSystem/FPSCamera").GetComponent<Camera>();

        cameraSystem = transform.Find("Animated/IK_LookController/CameraSystem/");

        // The remaining Find results are stored as they are, so a missing path leaves that field
        // null and fails later, wherever the field is used.
        animated = transform.Find("Animated");
        lookController = transform.Find("Animated/IK_LookController");
        lookAtTarget = transform.Find("Animated/IK_LookController/IKH_LookAt");
        spine = transform.Find("Animated/Hips/Spine");
        spine1 = transform.Find("Animated/Hips/Spine/Spine1");
        hips = transform.Find("Animated/Hips");
        oneAxisHip = transform.Find("Animated/OneAxeHip");
        oneAxisSpine1 = transform.Find("Animated/OneAxeSpine1");

        rayCastOrigin = transform.Find("Animated/RaycastOrigin");
        rightHand = transform.Find("Animated/Hips/Spine/Spine1/RightShoulder/RightArm/RightForeArm/RightHand");
        rig = transform.Find("Animated/Rig");

        // Animator, AnimationCenter and CharacterIK are read from the Animated child, so animated
        // must be found before these lines run.
        _animator = animated.GetComponent<Animator>();

        // The other components come from this GameObject itself, and GetComponent returns null for
        // any that is absent.
        _fly = GetComponent<Fly>();
        _snap = GetComponent<Snap>();
        _rigidbody = GetComponent<Rigidbody>();
        _rootFollowLook = GetComponent<RootFollowLook>();

        _cameraManager = GetComponent<CameraManager>();
        _characterConrolCenter = GetComponent<CharacterControlCenter>();
        _animationCenter = animated.GetComponent<AnimationCenter>();

        _constantForce = GetComponent<ConstantForce>();

        _gun = GetComponent<Gun>();
        _characterVFX = GetComponent<CharacterVFX>();

        _life = GetComponent<Life>();

        _userInput = GetComponent<UserInput>();

        _characterIK = animated.GetComponent<CharacterIK>();

        _lookControl = GetComponent<LookControl>();

        _networkInputControl = GetComponent<NetworkInputControl>();
        _networkOutputControl = GetComponent<NetworkOutputControl>();

        _aimIK = GetComponent<RootMotion.FinalIK.AimIK>();
        _aimController = GetComponent<RootMotion.FinalIK.AimController>();

        _playerGUI = GetComponent<PlayerGUI>();

        _playerPoints = GetComponent<PlayerPoints>();

        _networkPlayerSetup = GetComponent<NetworkPlayerSetup>();

        _playerRagdoll = GetComponent<PlayerRagdoll>();

        _jump = GetComponent<Jump>();

        _collisionReaction = GetComponent<CollisionReaction>();

        _inputRecovery = GetComponent<InputRecovery>();

        _magnetSwitch = GetComponent<MagnetSwitch>();

        _playerColor = GetComponent<PlayerColor>();

        _networkOutputInputMap = GetComponent<NetworkOutputUserInputMap>();

        _networkInputShot = GetComponent<NetworkInputShot>();
        _networkInputDamage = GetComponent<NetworkInputDamage>();
        _networkInputRespawn = GetComponent<NetworkInputRespawn>();

        _characterSFX = GetComponent<CharacterSFX>();
        _networkIdentity = GetComponent<Mirror.NetworkIdentity>();
        _transponder = GetComponent<Transponder>();




        // transfer normal things
        _cameraManager.tpsCam = tpsCam;
        _cameraManager.fpsCam = fpsCam;


        // Every component in this block must exist, because writing _hub on a missing one throws.
        // _animator, _rigidbody, _constantForce, the two FinalIK components and _networkIdentity
        // get no back-reference.
        _fly._hub = this;
        _snap._hub = this;
        _rootFollowLook._hub = this;
        _cameraManager._hub = this;
        _characterConrolCenter._hub = this;
        _animationCenter._hub = this;
        _gun._hub = this;
        _characterVFX._hub = this;
        _life._hub = this;
        _userInput._hub = this;
        _characterIK._hub = this;
        _lookControl._hub = this;
        _networkOutputControl._hub = this;
        _networkInputControl._hub = this;
        _playerGUI._hub = this;
        _playerPoints._hub = this;
        _networkPlayerSetup._hub = this;
        _playerRagdoll._hub = this;
        _jump._hub = this;
        _collisionReaction._hub = this;
        _inputRecovery._hub = this;
        _magnetSwitch._hub = this;
        _playerColor._hub = this;
        _networkOutputInputMap._hub = this;
        _networkInputShot._hub = this;
        _networkInputDamage._hub = this;
        _networkInputRespawn._hub = this;
        _characterSFX._hub = this;
        _transponder._hub = this;

    }

    void Start()
    {
        // GameObject.Find searches the whole scene by name and skips inactive objects, so a hidden
        // or absent canvas leaves _menu null.
        menu = GameObject.Find("Canvas_Menu");
        if (menu != null)
        {
            _menu = menu.GetComponent<Menu>();
        }
        else
        {
            Debug.Log("no Canvas Menu");
        }

        // Unity gives an instantiated copy of a prefab named Match the name "Match(Clone)". If no
        // such object exists, the code only logs and _deathmatch stays null.
        deathmatch = GameObject.Find("Match(Clone)");
        if (deathmatch != null)
        {
            _deathmatch = deathmatch.GetComponent<Deathmatch>();
        }
        else
        {
            Debug.Log("no match object");
        }
    }
}
