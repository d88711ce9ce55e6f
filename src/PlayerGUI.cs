/*
 * Drives the player's heads-up display: health bar, score list, game-over banner, movement mode,
 * respawn countdown, elimination notice, speed bar, snap marker, stabilizer state and a
 * screen-space target lock. Start looks up the UI objects by hierarchy path and runs each
 * section's init. While isActive is true, Update refreshes every section each frame; otherwise it
 * keeps the EventSystem object, which holds the canvas, switched off. Most sections read state
 * from the shared Hub and from the Deathmatch component on the object named "Match(Clone)", which
 * is looked up once during init. Targeting picks a target on Fire2 in Update, and OnGUI then
 * follows it, positions its marker and decides when the lock ends.
 */
using System.Collections.Generic;
using Mirror;

using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices.ComTypes;

public class PlayerGUI : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Start, which dereferences _hub._gun and _hub._networkPlayerSetup
    /// straight away.
    /// </summary>
    public Hub _hub;

    /// <summary>
    /// When false, Start skips every section init except the crosshair, and Update keeps the
    /// EventSystem object disabled.
    /// </summary>
    public bool isActive = true;

    #region Start & Update
    void Start()
    {
        // Paths are relative to this object; transform.Find returns null for a missing path, so
        // reading .gameObject then throws.
        eventSystem = transform.Find("EventSystem/").gameObject;
        crosshairLookParent = transform.Find("Animated/IK_LookController/IKH_LookAt").gameObject;
        crosshairLookRenderers = crosshairLookParent.GetComponentsInChildren<MeshRenderer>();
        crosshairGun = _hub._gun.weapon.transform.Find("GunCrosshair").gameObject;

        // Runs before the isActive branch, so crosshair visibility is set on local and remote
        // copies alike.
        Crosshair_Init();

        if (isActive == false)
        {
            eventSystem.SetActive(false);
            // snapSurfacePoint is assigned in the Inspector, not looked up by path.
            snapSurfacePoint.GetComponent<MeshRenderer>().enabled = false;
        }
        else
        {
            // Healthbar_Init must stay ahead of Speedbar_Init, which reads the healthbar object
            // that this init finds.
            Healthbar_Init();
            PlayerScore_Init();
            GameOver_Init();
            MovementMode_Init();
            Respawn_Init();
            Speedbar_Init();
            Stabilizer_Init();
            Targeting_Init();
        }
    }

    void Update()
    {
        if (isActive == false)
        {
            eventSystem.SetActive(false);
        }
        else
        {
            Healthbar();
            PlayerScore();
            GameOver();
            MovementMode();
            Respawn();
            // Runs after Healthbar, so while its timer is running, its elimination text replaces
            // the one Healthbar wrote earlier in the same frame.
            Eliminator();
            Speedbar();
            SnapPoint();
            Stabilizer();
            Targeting();
        }
    }

    void FixedUpdate()
    {
    }
    #endregion

    #region Healthbar
    void Healthbar_Init()
    {
        healthbar = transform.Find("EventSystem/Canvas/Panel_CharacterStats/Left/Health/Healthbar").gameObject;
        // The prefab width is taken as the width for full life.
        width_base = healthbar.GetComponent<RectTransform>().sizeDelta.x;
        healthColor = healthbar.transform.parent.GetComponent<Image>().color;
        deadColor = Color.red;
        elimination = transform.Find("EventSystem/Canvas/Elimination").gameObject;
    }

    void Healthbar()
    {
        // Scales the full width by current over base life. For example, a base width of 200, base
        // life of 100 and current life of 25 give 200 / 100 * 25 = 50. The height is forced to 30.
        width = width_base / GetComponent<Life>().lifepoints_base * GetComponent<Life>().lifepoints_current;
        healthbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 30);

        if (GetComponent<Life>().eliminated == true)
        {
            elimination.SetActive(true);
            elimination.transform.GetChild(0).GetComponent<Text>().text = "Eliminated by " + _hub._networkInputDamage.hitByNetId;
            healthbar.transform.parent.GetComponent<Image>().color = deadColor;
        }
        else
        {
            elimination.SetActive(false);
            elimination.transform.GetChild(0).GetComponent<Text>().text = "";
            healthbar.transform.parent.GetComponent<Image>().color = healthColor;
        }
    }

    [Header("Health")]
    public GameObject eventSystem;
    public GameObject healthbar;
    Color healthColor;
    Color deadColor;
    float width_base;
    float width;
    public GameObject elimination;
    #endregion

    #region Score
    void PlayerScore_Init()
    {
        scorePanel_UI = transform.Find("EventSystem/Canvas/Score").gameObject;
        scorePlayers_UI = new GameObject[1];
        scorePlayers_UI[0] = transform.Find("EventSystem/Canvas/Score/PlayerScore").gameObject;

        // Looked up by name only once. If the match object appears after this init, matchManager
        // stays null and the score, game-over and respawn sections skip their match-dependent
        // work.
        matchManager = GameObject.Find("Match(Clone)");
        // Cached so that PlayerScore can mark this player's row and GameOver can look up its
        // points.
        netId = GetComponent<NetworkPlayerSetup>().netId;

        if (_hub._networkPlayerSetup.debugGUI == true)
        {
            if (matchManager != null)
            {
                Debug.Log("GUI Found match: " + matchManager.name);
            }
        }
    }

    void PlayerScore()
    {
        int count = 0;

        if (matchManager != null)
        {
            count = matchManager.GetComponent<Deathmatch>().playersPoints.Count;
        }
        else
        {
            Debug.LogWarning("Player GUI: no match object found!");
        }

        // With no match or no entries, the method returns before touching the rows, so the rows
        // built last stay on screen.
        if (count <= 0)
        {
            Debug.LogWarning("Player GUI: ScorePlayers Array length is 0, stop here!");
            return;
        }

        // Destroys every clone made in the previous frame but keeps slot 0, the template row in
        // the hierarchy; the list is rebuilt from scratch on every frame.
        for (int i = 0; i < scorePlayers_UI.Length; ++i)
        {
            if (i != 0)
            {
                Destroy(scorePlayers_UI[i].gameObject);
            }
        }
        scorePlayers_UI = null;

        scorePlayers_UI = new GameObject[count];

        // The template is found again by path, so it survives the rebuild as slot 0.
        scorePlayers_UI[0] = transform.Find("EventSystem/Canvas/Score/PlayerScore").gameObject;

        for (int i = 0; i < count; ++i)
        {
            if (i != 0)
            {
                // Each clone copies the template, including its current text, under the score
                // panel. For example, three players give the template plus two clones.
                scorePlayers_UI[i] = Instantiate(scorePlayers_UI[0], scorePanel_UI.transform);
            }
        }

        int j = 0;
        // Fills one row per dictionary entry in enumeration order; j stays below count because the
        // array was sized from the same Count.
        foreach (KeyValuePair<uint, int> item in matchManager.GetComponent<Deathmatch>().playersPoints)
        {
            if (item.Key == netId)
            {
                scorePlayers_UI[j].GetComponent<Text>().text = "NetId " + item.Key + " (You) - " + item.Value;
            }
            else
            {
                scorePlayers_UI[j].GetComponent<Text>().text = "NetId " + item.Key + " - " + item.Value;
            }
            ++j;
        }

        currentPlayerCount = matchManager.GetComponent<Deathmatch>().playersPoints.Count;
    }

    [Header("Score")]
    public GameObject scorePanel_UI;
    public GameObject[] scorePlayers_UI;
    public GameObject matchManager;
    public uint netId;
    public int currentPlayerCount;
    #endregion

    #region GameOver
    void GameOver_Init()
    {
        gameOverPanel_UI = transform.Find("EventSystem/Canvas/GameOver").gameObject;
        gameOverText_UI = transform.Find("EventSystem/Canvas/GameOver/Text").gameObject;
        gameOverPanel_UI.SetActive(false);
    }

    /// <summary>
    /// Waits until this player's netId has an entry in playersPoints.
    /// </summary>
    void GameOver()
    {
        if (matchManager != null)
        {
            if (matchManager.GetComponent<Deathmatch>().playersPoints.ContainsKey(netId))
            {
                // At or above winnerPoints shows Winner, below shows Loser, so exactly one of the
                // two branches applies. For example, 10 points against a winnerPoints of 10 shows
                // Winner.
                int playerPoints = matchManager.GetComponent<Deathmatch>().playersPoints[netId];
                int winnerPoints = matchManager.GetComponent<Deathmatch>().winnerPoints;

                bool isGameOver = matchManager.GetComponent<Deathmatch>().gameOver;

                if (isGameOver == true)
                {
                    if (playerPoints >= winnerPoints)
                    {
                        gameOverText_UI.GetComponent<Text>().text = "Winner";
                        gameOverPanel_UI.SetActive(true);
                    }
                    if (playerPoints < winnerPoints)
                    {
                        gameOverText_UI.GetComponent<Text>().text = "Loser";
                        gameOverPanel_UI.SetActive(true);
                    }
                }
                else
                {
                    // Once the match is no longer over, a panel that is still visible is hidden.
                    if (gameOverPanel_UI.activeInHierarchy == true)
                    {
                        gameOverText_UI.GetComponent<Text>().text = "Error";
                        gameOverPanel_UI.SetActive(false);
                    }
                }
            }
        }
    }

    [Header("GameOver")]
    public GameObject gameOverPanel_UI;
    public GameObject gameOverText_UI;
    #endregion

    #region Snap
    void SnapPoint()
    {
        // The marker is parked on the player and hidden first, so on any frame where neither
        // condition below holds, it stays hidden.
        snapSurfacePoint.transform.position = transform.position;
        snapSurfacePoint.transform.rotation = transform.rotation;

        snapSurfacePoint.GetComponent<MeshRenderer>().enabled = false;

        // With snap mode off, any hit reported as foundHit places the marker; with snap mode on,
        // only a hit reported as foundHitOnFront does.
        if (_hub._snap.isActive == false && _hub._snap.foundHit == true)
        {
            snapSurfacePoint.transform.position = _hub._snap.surfacePosition;
            // Turns the marker's up axis onto the surface normal, laying it flat on the surface.
            snapSurfacePoint.transform.rotation = Quaternion.FromToRotation(Vector3.up, _hub._snap.surfaceNormal);

            snapSurfacePoint.GetComponent<MeshRenderer>().enabled = true;
        }

        if (_hub._snap.isActive == true && _hub._snap.foundHitOnFront == true)
        {
            snapSurfacePoint.transform.position = _hub._snap.surfacePosition;
            snapSurfacePoint.transform.rotation = Quaternion.FromToRotation(Vector3.up, _hub._snap.surfaceNormal);

            snapSurfacePoint.GetComponent<MeshRenderer>().enabled = true;
        }
    }

    [Header("Snap")]
    public GameObject snapSurfacePoint;

    #endregion

    #region Movement Mode
    void MovementMode_Init()
    {
        movementModeText = transform.Find("EventSystem/Canvas/Panel_CharacterStats/Left/Mode/Text").gameObject;
    }
    void MovementMode()
    {
        // Snap takes precedence: if both snap and fly report active, Walk Mode is shown. Error
        // appears only when neither is active.
        if (_hub._snap.isActive == true)
        {
            movementModeText.GetComponent<Text>().text = "Walk Mode";
            movementModeText.GetComponent<Text>().color = Color.green;
        }
        else if (_hub._fly.isActive == true)
        {
            movementModeText.GetComponent<Text>().text = "Fly Mode";
            movementModeText.GetComponent<Text>().color = Color.cyan;
        }
        else
        {
            movementModeText.GetComponent<Text>().text = "Error";
            movementModeText.GetComponent<Text>().color = Color.red;
        }
    }

    [Header("Movement Mode")]
    public GameObject movementModeText;

    #endregion

    #region Respawn
    void Respawn_Init()
    {
        respawnTimer = transform.Find("EventSystem/Canvas/Respawn/Text").gameObject;
    }
    void Respawn()
    {
        if (_hub._life.eliminated == true)
        {
            // The countdown is written only while the match runs. The format "00.00" pads to two
            // integer and two decimal digits, so 7.5 becomes 07.50.
            if (matchManager != null && matchManager.GetComponent<Deathmatch>().gameOver == false)
            {
                respawnTimer.GetComponent<Text>().text = "respawn in " + _hub._networkInputRespawn.respawnTimer.ToString("00.00");
            }
        }
        else
        {
            if (respawnTimer.GetComponent<Text>().text != "")
            {
                respawnTimer.GetComponent<Text>().text = "";
            }
        }

        // Runs after the branch above, so during game over the restart countdown replaces any
        // respawn text, for living and eliminated players alike.
        if (matchManager != null)
        {
            if (matchManager.GetComponent<Deathmatch>().gameOver == true)
            {
                respawnTimer.GetComponent<Text>().text = "Match restart in " + _hub._deathmatch._respawnOnRestartPlayers.restartTime.ToString("00.00");
            }
        }
    }

    [Header("Respawn Timer")]
    public GameObject respawnTimer;

    #endregion

    #region Eliminator
    void Eliminator()
    {
        // A change in youKilledNetId against the last value seen restarts the notice timer at
        // showUpStartTime.
        if (_hub._networkInputDamage.youKilledNetId != lastEliminationID)
        {
            eliminationTime = showUpStartTime;
            lastEliminationID = _hub._networkInputDamage.youKilledNetId;
        }

        if (eliminationTime > 0)
        {
            // Counts down by frame time; at 60 frames per second, 5 seconds last about 300 frames.
            eliminationTime -= Time.deltaTime;

            elimination.SetActive(true);
            elimination.transform.GetChild(0).GetComponent<Text>().text = "You eliminated " + _hub._networkInputDamage.youKilledNetId;
            healthbar.transform.parent.GetComponent<Image>().color = healthColor;

            // On expiry the notice is hidden and both ids are reset to 0, so they match again and
            // no new timer starts until another kill changes youKilledNetId.
            if (eliminationTime <= 0)
            {
                elimination.SetActive(false);
                elimination.transform.GetChild(0).GetComponent<Text>().text = "";
                healthbar.transform.parent.GetComponent<Image>().color = healthColor;

                _hub._networkInputDamage.giveKillerEliminatedID = false;
                _hub._networkInputDamage.youKilledNetId = 0;
                lastEliminationID = 0;
            }
        }
    }

    [Header("Eliminator")]
    public uint lastEliminationID;
    float eliminationTime;
    /// <summary>
    /// Seconds the elimination notice stays on screen.
    /// </summary>
    float showUpStartTime = 5;

    #endregion

    #region Crosshair
    void Crosshair_Init()
    {
        // The two conditions are complementary: the look and gun crosshairs are shown only on the
        // local player's copy and hidden on every other copy.
        if (_hub._networkPlayerSetup.isLocalPlayer == true)
        {
            crosshairGun.GetComponent<MeshRenderer>().enabled = true;

            for (int i = 0; i < crosshairLookRenderers.Length; ++i)
            {
                crosshairLookRenderers[i].enabled = true;
            }
        }

        if (_hub._networkPlayerSetup.isLocalPlayer == false)
        {
            crosshairGun.GetComponent<MeshRenderer>().enabled = false;

            for (int i = 0; i < crosshairLookRenderers.Length; ++i)
            {
                crosshairLookRenderers[i].enabled = false;
            }
        }
    }

    [Header("Crosshair")]
    public GameObject crosshairLookParent;
    public MeshRenderer[] crosshairLookRenderers;

    public GameObject crosshairGun;
    #endregion

    #region Speed
    void Speedbar_Init()
    {
        speedbar = transform.Find("EventSystem/Canvas/Panel_CharacterStats/Speed/Speedbar").gameObject;

        // Takes its base height from the healthbar, not from the speedbar.
        height_base = healthbar.GetComponent<RectTransform>().sizeDelta.y;
    }
    void Speedbar()
    {
        // The bar height is speed times 5 with a fixed width of 30, with no upper limit applied
        // here. For example, a velocity magnitude of 12 gives a height of 60.
        height = _hub._rigidbody.velocity.magnitude * 5;
        speedbar.GetComponent<RectTransform>().sizeDelta = new Vector2(30, height);
    }

    [Header("Speed")]
    public GameObject speedbar;
    Color speedColor;
    float height_base;
    float height;
    #endregion

    #region Stabilizer
    void Stabilizer_Init()
    {
        stabilizerText = transform.Find("EventSystem/Canvas/Panel_CharacterStats/Left/Stabilizer/Text").gameObject;
        // The original background color, restored whenever the stabilizers flag is off.
        stabilizerImageColor = stabilizerText.transform.parent.GetComponent<Image>().color;
    }
    void Stabilizer()
    {
        // Background
        if (_hub._userInput.pinput.stabilizers == true)
        {
            // The stabilizers flag is cleared in every LateUpdate by the input recovery component,
            // so the background is black only on frames where the flag was set again. Each color
            // write happens only when the color differs.
            if (stabilizerText.transform.parent.GetComponent<Image>().color != Color.black)
            {
                stabilizerText.transform.parent.GetComponent<Image>().color = Color.black;
            }
        }
        else if (_hub._userInput.pinput.stabilizers == false)
        {
            if (stabilizerText.transform.parent.GetComponent<Image>().color != stabilizerImageColor)
            {
                stabilizerText.transform.parent.GetComponent<Image>().color = stabilizerImageColor;
            }
        }


        // Text
        if (_hub._fly.isStabilized == true)
        {
            // Both branches write the same text; only its color, green or gray, reflects
            // isStabilized.
            stabilizerText.GetComponent<Text>().text = "Stabilized";
            stabilizerText.GetComponent<Text>().color = Color.green;
        }
        if (_hub._fly.isStabilized == false)
        {
            stabilizerText.GetComponent<Text>().text = "Stabilized";
            stabilizerText.GetComponent<Text>().color = Color.gray;
        }
        // Checked last, so an eliminated player's red Error overrides either stabilizer state.
        if (_hub._life.eliminated == true)
        {
            stabilizerText.GetComponent<Text>().text = "Error";
            stabilizerText.GetComponent<Text>().color = Color.red;
        }
    }

    [Header("Stabilizer")]
    public GameObject stabilizerText;
    Color stabilizerImageColor;

    #endregion

    #region Targeting
    void Targeting_Init()
    {
        last_targetablesCount = _hub._transponder.targetableObjectsCount;
        // The lock marker starts hidden until OnGUI follows a target.
        target.SetActive(false);
    }

    void Targeting()
    {
        // Recomputed each frame to follow resolution changes. Integer division is used, so
        // 1920x1080 gives a radius of 192 + 108 = 300 pixels and a drawn zone of 600x600.
        screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
        screenScanRadius = (Screen.width / 10) + (Screen.height / 10);
        rectSize = new Vector2(screenScanRadius * 2.0f, screenScanRadius * 2.0f);

        // GetButtonDown is true only on the frame the button is pressed, so a target is picked
        // once per press.
        if (Input.GetButtonDown("Fire2") == true)
        {
            // Every object within the radius and in front of the camera overwrites the previous
            // one, so the last match in array order becomes the target.
            for (int i = 0; i < _hub._transponder.allTargetableObjects.Length; ++i)
            {
                Vector3 screenPos = Camera.main.WorldToScreenPoint(_hub._transponder.allTargetableObjects[i].transform.position);
                // z > 0 keeps only points in front of the camera. The distance is measured in
                // screen pixels, because the conversion to Vector2 drops z.
                if (screenPos.z > 0 && Vector2.Distance(screenCenter, screenPos) < screenScanRadius)
                {
                    targetedObject = _hub._transponder.allTargetableObjects[i];
                    targetFollow = true;
                    targetEliminated = false;
                    stopTargeting = false;
                    target.GetComponent<Image>().color = Color.red;
                }
            }
        }
    }

    /// <summary>
    /// Runs several times per frame in IMGUI; targeting stops when the targeted object is gone.
    /// </summary>
    void OnGUI()
    {
        // The zone texture is drawn on every GUI pass, with or without a target, using the values
        // from the last Targeting call.
        GUI.Label(new Rect(screenCenter - rectSize / 2, rectSize), targetingZone); // Draw Screen Center
        // Unity's == reports a destroyed object as null, so a despawned target ends the lock here,
        // before its transform is read.
        if (targetFollow == true && targetedObject == null)
        {
            stopTargeting = true;
            targetFollow = false;
        }
        if (stopTargeting == false)
        {
            if (targetFollow == true)
            {
                Vector3 relativeDirection = targetedObject.transform.position - transform.position;
                // If the first collider hit toward the target has a Life component on its root
                // object, the marker is updated; any other hit stops following. Any root holding a
                // Life passes, whether or not it is the target's.
                if (Physics.Raycast(transform.position, relativeDirection, out rayTargetFollower))
                {
                    if (rayTargetFollower.collider.transform.root.GetComponent<Life>())
                    {
                        target.transform.GetChild(0).GetComponent<Text>().text = "NetId " + targetedObject.GetComponent<NetworkIdentity>().netId;
                        target.GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(targetedObject.transform.position);

                        // The frustum test hides the marker while the target's bounds are outside
                        // the camera view.
                        if (targetedObject.GetComponentInChildren<Renderer>().IsVisibleFrom(Camera.main) == true)
                        {
                            target.SetActive(true);
                        }
                        else
                        {
                            target.SetActive(false);
                        }
                    }
                    else
                    {
                        stopTargeting = true;
                        targetFollow = false;
                    }

                    // The first check latches targetEliminated; the second stops targeting once
                    // the same target is no longer eliminated, so a lock ends when its target
                    // comes back.
                    if (targetedObject.GetComponent<Life>().eliminated == true)
                    {
                        targetEliminated = true;
                    }
                    if (targetEliminated == true && targetedObject.GetComponent<Life>().eliminated == false)
                    {
                        stopTargeting = true;
                    }
                }
            }
        }
        else
        {
            // The marker stays hidden until a new Fire2 lock resets stopTargeting.
            target.SetActive(false);
        }
    }


    [Header("Targeting")]
    public GameObject target;
    Color targetColor;
    bool targetFollow;
    RaycastHit rayHit;
    public GameObject targetedObject;
    RaycastHit rayTargetFollower;
    bool stopTargeting;
    bool targetEliminated;
    Vector2 screenCenter;
    public Texture targetingZone;
    public int last_targetablesCount;
    float screenScanRadius;
    Vector2 rectSize;

    #endregion
}

public static class RendererExtensions
{
    /// <summary>
    /// True when the renderer's world bounds intersect the camera's frustum planes; occlusion is
    /// not tested.
    /// </summary>
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera), renderer.bounds);
    }
}
