/*
 * Drives a networked character each frame through the components on a shared Hub. Update first
 * copies the live input from _hub._userInput.pinput into the input_physic_* fields. The server
 * then runs relative keeping, mode switching, surface snapping, walking, root turning and
 * recording of relative data, in that order. The server or the owning client applies fly forces in
 * FixedUpdate and sets the rigidbody drag. Snap mode and fly mode are chosen by
 * _hub._snap.isActive and _hub._fly.isActive: Start picks the first mode, and Jump moves from snap
 * to fly.
 */
using Mirror;
using UnityEngine;


/// <summary>
/// Unity adds these four components automatically when this one is added to a GameObject.
/// </summary>
[RequireComponent(typeof(Fly))]
[RequireComponent(typeof(Snap))]
[RequireComponent(typeof(LookControl))]
[RequireComponent(typeof(RootFollowLook))]
public class CharacterControlCenter : NetworkBehaviour
{
    /// <summary>
    /// Every subsystem is reached through this reference, and Start uses it straight away, so it
    /// must be assigned before Start runs.
    /// </summary>
    [HideInInspector]
    public Hub _hub;

    [Space]
    [Header("Activations")]
    public bool allowRagdoll = false;
    public bool allowMagnetSwitch = false;
    public bool allowFlyMovement = false;
    public bool allowSnapMovement = false;
    public bool allowCollisionDamper = false;
    public bool allowLookControl = false;
    public bool allowGun = false;
    public bool allowRootFollowLook = false;
    public bool allowTPSCamera = false;
    public bool allowJump = false;
    public bool allowSnap = false;
    public bool allowSurfaceCheck = false;

    [Space]
    [Header("RelativeSnap")]
    public bool allowRelativeSnap = false;
    /// <summary>
    /// Requests that the character start attached to a surface; Start clears it when the snap has
    /// found no hit.
    /// </summary>
    public bool snappedStart = true;

    [Space]
    [Header("Control")]
    public float mouseSensibility = 1;

    [Space]
    [Header("Fly Forces")]
    public float turboSpawnPower = 2000;
    /// <summary>
    /// DoFlyStuff multiplies the look-relative direction by these: strafeForce for x, forwardForce
    /// for y and z.
    /// </summary>
    public float forwardForce = 20;
    public float backwardForce = 20;
    public float strafeForce = 10;
    public float pitchForce = 150;

    [Space]
    [Header("Walk Forces")]
    public float runSpeed = 0.06f;
    public float walkSpeed = 0.03f;
    public float sideSpeed = 0.01f;
    public float slideSpeed = 0.08f;
    public float turboSpeed = 0.1f;
    public float slideJumpSpeed = 1;
    public float slideJumpForce = 1;
    [HideInInspector]
    public Vector3 moveDirection;
    [HideInInspector]
    public float currentSpeed;

    [Space]
    [Header("Surface Contact Break")]
    bool contact;

    [Space]
    [Header("Root Follow Look")]
    public float upperbodyAngleLimit = 45;

    [Space]
    [Header("Jump")]
    public bool warningWallOverHead;
    [HideInInspector]
    public RaycastHit zigzagTargethit;
    [HideInInspector]
    public bool jumpUpswing;
    [HideInInspector]
    public bool jumpRotToWall;
    [HideInInspector]
    public bool jumpImpulseUp;


    public bool updateDebug;
    public bool lateUpdateDebug;
    public bool once;
    /// <summary>
    /// Runs on every instance; the local player registers its GameObject with the menu, and a
    /// non-local player has its TPS camera switched off.
    /// </summary>
    private void Start()
    {
        if(_hub._menu != null)
        {
            if(isLocalPlayer)
            {
                _hub._menu.localPlayerCharacter = gameObject;
            }
            mouseSensibility = _hub._menu.mainSlider.value;
        }

        if (!_hub._networkPlayerSetup.isLocalPlayer)
        {
            allowTPSCamera = false;
            _hub._cameraManager.isActive = false;
        }

        // Snap mode is kept only when the snap already has a hit; otherwise snappedStart is
        // cleared so the next block selects fly, leaving one mode active.
        if (snappedStart)
        {
            if(_hub._snap.foundHit)
            {
                _hub._snap.isActive = true;
                _hub._fly.isActive = false;
            }
            else
            {
                snappedStart = false;
            }
                  
        }

        if(!snappedStart)
        {
            _hub._snap.isActive = false;
            _hub._fly.isActive = true;
        }
    }

    public Quaternion lookRotation;

    public Vector3 fromServerLocalSnappedPosition;
    private int frameCounter;
    private int totalCount;

    /// <summary>
    /// Fly forces go in the physics step, reading the input_physic fields captured in the last
    /// Update.
    /// </summary>
    void FixedUpdate()
    {
        if (isServer || isLocalPlayer)
        {
            if (allowFlyMovement && _hub._fly.isActive)
            {
                FlyMovement();
            }
        }
    }

    void Update()
    {
        // Runs first so every later step in this Update, and the next FixedUpdate, reads the same
        // input snapshot.
        InputForFixedUpdate();


        if (isServer)
        {
            // Runs before snapping and movement; the check reads the allowRelativeSnap value set
            // at the end of the previous server frame.
            if (allowRelativeSnap && _hub._snap.isActive)
            {
                KeepRelative();
            }
        }

        if (isServer || isLocalPlayer)
        {
            if (allowSurfaceCheck)
            {
                _hub._snap.SurfaceCheck();
            }
        }

        if (isServer)
        {
            if (allowMagnetSwitch)
            {
                _hub._magnetSwitch.OnTriggerChangeMode(_hub._userInput.pinput.snap);
            }
        }

        if (isServer)
        {
            _hub._magnetSwitch.OnAutoChangeMode();
        }

        if (isServer)
        {
            if (allowSnap && _hub._snap.isActive)
            {
                // The target is the surface point pushed out along surfaceNormal, e.g. a hit at
                // (0,0,0) with normal (0,1,0) gives (0,1,0).
                _hub._snap.ToSurfacePosition(_hub._snap.surfacePosition + _hub._snap.surfaceNormal);
            }
        }

        if (isServer)
        {
            if (allowSnapMovement && _hub._snap.isActive)
            {
                SnapMovement();
            }
        }

        if (isServer)
        {
            if (allowRootFollowLook)
            {
                RootFollowLook(Time.deltaTime);
            }
        }

        if (isServer)
        {
            if (_hub._snap.isActive)
            {
                // Runs after snapping, movement and turning, so the relative data it records
                // covers this frame's final pose for the next KeepRelative.
                ForNextUpdate_RelativeData();
            }
        }

        // Keeps allowRelativeSnap in step with snap mode on the server, so setting it by hand has
        // no lasting effect there.
        if (isServer)
        {
            if (!_hub._snap.isActive)
            {
                allowRelativeSnap = false;
            }

            if (_hub._snap.isActive)
            {
                allowRelativeSnap = true;
            }
        }

        if (isLocalPlayer)
        {
            if (allowLookControl)
            {
                LookControl();
            }
        }

        if (isServer || isLocalPlayer)
        {
            if (allowFlyMovement && _hub._fly.isActive)
            {
                _hub._fly.SwitchStabilizers(_hub._userInput.pinput.stabilizers);
            }
        }

        if (isServer || isLocalPlayer)
        {
            if (allowCollisionDamper)
            {
                DragStates();
            }
        }

        // Has no server or local-player check, so it runs on every instance that allows jumping;
        // input_physic_forward fills the jumpAim argument.
        if (allowJump)
        {
            if (_hub._snap.isActive)
            {
                Jump(input_physic_forward, input_physic_jump);//jumpAim, jump //forward, jump
            }
        }

        if (isLocalPlayer)
        {
            if (allowTPSCamera)
            {
                _hub._cameraManager.ChangeCamera(_hub._userInput.pinput.changeCam);
            }
        }

        // Runs on every instance, so each client switches its own ragdoll state.
        if (allowRagdoll)
        {
            DeadOrAlive();
        }
    }

    /// <summary>
    /// The gun trigger is read after all Update work for the frame has finished.
    /// </summary>
    void LateUpdate()
    {
        if (allowGun)
        {
            _hub._gun.Trigger(_hub._userInput.pinput.fire1);
        }
    }

    void KeepRelative()
    {
        _hub._rootFollowLook.KeepRelativeRotation();
        _hub._snap.KeepRelativePosition();
    }

    /// <summary>
    /// The vertical argument is zero, so walking moves only sideways and forward; e.g. leftRight 1
    /// at snap speed 0.05 gives x 0.05.
    /// </summary>
    void SnapMovement()
    {
        // input_physic_forward is passed as the walk flag.
        DoWalkStuff(input_physic_forward,
            input_physic_run,
            input_physic_slide,
            input_physic_turbo,
            input_physic_crouch,
            input_physic_leftRight,
            input_physic_forwardBackward);

        _hub._snap.Movement(_hub._snap.leftRight * _hub._snap.speed,
            -0,
            _hub._snap.forwardBackward * _hub._snap.speed);
    }

    void FlyMovement()
    {
        DoFlyStuff(input_physic_forward, input_physic_backward, input_physic_left,
            input_physic_right, input_physic_up, input_physic_down);
        _hub._fly.JetpackAcceleration(_hub._fly.driveDirection);
    }

    /// <summary>
    /// Direction flags come from the live pinput, not from the input_physic snapshot; timeMode is
    /// handed to RootFollowLook as its deltaTime before CharacterTurn runs.
    /// </summary>
    void RootFollowLook(float timeMode)
    {
        RootFollowLook_InputData(_hub._userInput.pinput.forward,
            _hub._userInput.pinput.backward,
            _hub._userInput.pinput.left,
            _hub._userInput.pinput.right);
        _hub._rootFollowLook.deltaTime = timeMode;
        _hub._rootFollowLook.CharacterTurn();//child, the parent update moveJoin, and looks with the child
    }

    void LookControl()
    {
        _hub._lookControl.PlayerLookController(_hub._userInput.pinput.lookUpDown * mouseSensibility, _hub._userInput.pinput.lookLeftRight * mouseSensibility, _hub._userInput.pinput.leanLeftRight * mouseSensibility);
    }

    void ForNextUpdate_RelativeData()
    {
        _hub._rootFollowLook.ForNextUpdate_RelativeRotation();
        _hub._snap.ForNextUpdate_RelativePosition();
    }

    [Space]
    [Header("Ragdoll")]
    public bool lastRagdollElimination;

    [Space]
    [Header("Inputs to Trigger Physics")]
    #region transforming the input booleans as... boolian triggers for next physics step (physictrigger).
    public bool input_physic_walk;
    public bool input_physic_run;
    public bool input_physic_slide;
    public bool input_physic_turbo;
    public bool input_physic_crouch;
    public float input_physic_leftRight;
    public float input_physic_forwardBackward;
    public bool input_physic_jump;
    public bool input_physic_jumpAim;
    public bool input_physic_stabilizers;

    public bool input_physic_forward;
    public bool input_physic_backward;

    public bool input_physic_left;
    public bool input_physic_right;

    public bool input_physic_up;
    public bool input_physic_down;
    #endregion

    /// <summary>
    /// Each field is copied only when it differs, which leaves the field equal to pinput after the
    /// call, just as a plain assignment would.
    /// </summary>
    private void InputForFixedUpdate()
    {
        #region physic key input registry
        if (_hub._userInput.pinput.leftRight != input_physic_leftRight)
        {
            input_physic_leftRight = _hub._userInput.pinput.leftRight;
        }

        if (_hub._userInput.pinput.forwardBackward != input_physic_forwardBackward)
        {
            input_physic_forwardBackward = _hub._userInput.pinput.forwardBackward;
        }

        if (_hub._userInput.pinput.run != input_physic_run)
        {
            input_physic_run = _hub._userInput.pinput.run;
        }

        if (_hub._userInput.pinput.slide != input_physic_slide)
        {
            input_physic_slide = _hub._userInput.pinput.slide;
        }

        if (_hub._userInput.pinput.turbo != input_physic_turbo)
        {
            input_physic_turbo = _hub._userInput.pinput.turbo;
        }

        if (_hub._userInput.pinput.crouch != input_physic_crouch)
        {
            input_physic_crouch = _hub._userInput.pinput.crouch;
        }

        if (_hub._userInput.pinput.jump != input_physic_jump)
        {
            input_physic_jump = _hub._userInput.pinput.jump;
        }

        if (_hub._userInput.pinput.jumpAim != input_physic_jumpAim)
        {
            input_physic_jumpAim = _hub._userInput.pinput.jumpAim;
        }

        if (_hub._userInput.pinput.forward != input_physic_forward)
        {
            input_physic_forward = _hub._userInput.pinput.forward;
        }

        if (_hub._userInput.pinput.backward != input_physic_backward)
        {
            input_physic_backward = _hub._userInput.pinput.backward;
        }

        if (_hub._userInput.pinput.left != input_physic_left)
        {
            input_physic_left = _hub._userInput.pinput.left;
        }

        if (_hub._userInput.pinput.right != input_physic_right)
        {
            input_physic_right = _hub._userInput.pinput.right;
        }

        if (_hub._userInput.pinput.up != input_physic_up)
        {
            input_physic_up = _hub._userInput.pinput.up;
        }

        if (_hub._userInput.pinput.down != input_physic_down)
        {
            input_physic_down = _hub._userInput.pinput.down;
        }
        #endregion
    }

    /// <summary>
    /// Acts only when eliminated changes; since lastRagdollElimination starts false, a character
    /// that starts eliminated gets Dead on its first check, while a living one never gets an
    /// initial Alive.
    /// </summary>
    void DeadOrAlive()
    {
        if (_hub._life.eliminated != lastRagdollElimination)
        {
            if (_hub._life.eliminated)
            {
                _hub._playerRagdoll.Dead();
            }

            if (!_hub._life.eliminated)
            {
                _hub._playerRagdoll.Alive();
            }

            lastRagdollElimination = _hub._life.eliminated;
        }
    }

    /// <summary>
    /// The caller passes pinput.left and pinput.right, so goesSideward becomes true when either is
    /// held; when both are held, the left branch decides.
    /// </summary>
    void RootFollowLook_InputData(bool forward, bool backward, bool left, bool right)
    {
        _hub._rootFollowLook.goesForward = forward;
        _hub._rootFollowLook.goesBackward = backward;

        if (_hub._userInput.pinput.left)
        {
            _hub._rootFollowLook.goesSideward = left;
        }
        else if (_hub._userInput.pinput.right)
        {
            _hub._rootFollowLook.goesSideward = right;
        }
        else
        {
            _hub._rootFollowLook.goesSideward = false;
        }
    }

    /// <summary>
    /// Resets every AimIK solver bone that has a rotation limit back to its default local rotation,
    /// skipping bones without a limit.
    /// </summary>
    void Ragdoll_DefaultLocalRotation()
    {
        for (int i = 0; i < _hub._aimIK.solver.bones.Length; i++)
        {
            if (_hub._aimIK.solver.bones[i].rotationLimit != null)
            {
                _hub._aimIK.solver.bones[i].rotationLimit.SetDefaultLocalRotation();
            }
        }
    }

    private bool addDrag = true;
    /// <summary>
    /// Added on top of the mode drag in DragStates whenever any foot or hand is grounded.
    /// </summary>
    public float foot_drag = 2.5f;
    public float foot_angularDrag = 0.5f;

    public float hand_drag = 1f;
    public float hand_angularDrag = 0.1f;

    /// <summary>
    /// Switching to fly before Jump.Movement means the snap-only steps of Update stop from the next
    /// frame, while the fly branches start to apply.
    /// </summary>
    void Jump(bool jumpAim, bool jump)
    {
        if (jump)
        {
            _hub._snap.isActive = false;
            _hub._fly.isActive = true;

            _hub._jump.Movement();
        }
    }

    #region Directions
    /// <summary>
    /// Forward sets the base and backward overwrites it, so holding both yields backward; sideways
    /// and vertical add on. The result is not normalized, so forward plus right has length about
    /// 1.41 when the look axes are unit vectors.
    /// </summary>
    public Vector3 InputToDirection(bool forward, bool backward, bool left, bool right, bool up, bool down)
    {
        moveDirection = new Vector3(0, 0, 0);
        if (forward)
        {
            moveDirection = _hub.lookController.forward;
        }
        if (backward)
        {
            moveDirection = -_hub.lookController.forward;
        }
        if (left)
        {
            moveDirection += -_hub.lookController.right;
        }
        if (right)
        {
            moveDirection += _hub.lookController.right;
        }
        if (up)
        {
            moveDirection += _hub.lookController.up;
        }
        if (down)
        {
            moveDirection += -_hub.lookController.up;
        }

        return moveDirection;
    }
    #endregion

    #region Movement Input Booster
    void DoWalkStuff(bool walk, bool run, bool slide, bool turbo, bool crouch, float leftRight, float forwardBackward)
    {
        // The snap's cast range is retuned only while a downward hit exists; without one it keeps
        // its previous value.
        SetMovementDirection(leftRight, forwardBackward, run);
        SetMovementSpeed(walk, run, slide, turbo);

        if (_hub._snap.foundHitOnDown)
        {
            SnapRangeBySpeed(walk, run, slide, crouch, turbo);
        }
    }

    /// <summary>
    /// Running zeroes sideways input, so a run moves only forward or backward.
    /// </summary>
    void SetMovementDirection(float leftRight, float forwardBackward, bool run)
    {
        _hub._snap.leftRight = leftRight;
        if (run)
        {
            _hub._snap.leftRight = 0;
        }

        _hub._snap.forwardBackward = forwardBackward;
    }

    /// <summary>
    /// Later checks override earlier ones, giving turbo over slide over run over walk.
    /// </summary>
    void SetMovementSpeed(bool walk, bool run, bool slide, bool turbo)
    {
        currentSpeed = walkSpeed;
        if (run)
        {
            currentSpeed = runSpeed;
        }
        if (slide)
        {
            currentSpeed = slideSpeed;
        }
        if (turbo)
        {
            currentSpeed = turboSpeed;
        }
        _hub._snap.speed = (currentSpeed * Time.deltaTime) * 50;
    }

    /// <summary>
    /// Priority matches SetMovementSpeed: turbo 4, slide 3, run 2, otherwise 0, e.g. run plus slide
    /// gives 3.
    /// </summary>
    void SnapRangeBySpeed(bool walk, bool run, bool slide, bool crouch, bool turbo)
    {
        _hub._snap.lineCastRange = 0f;
        if (walk)
        {
            _hub._snap.lineCastRange = 0f;
        }

        if (crouch)
        {
            _hub._snap.lineCastRange = 0f;
        }

        if (run)
        {
            _hub._snap.lineCastRange = 2f;
        }

        if (slide)
        {
            _hub._snap.lineCastRange = 3f;
        }

        if (turbo)
        {
            _hub._snap.lineCastRange = 4f;
        }
    }

    void DoFlyStuff(bool forward, bool backward, bool left, bool right, bool up, bool down)
    {
        // Fly uses the same cast range of 2 as running.
        if (_hub._snap.lineCastRange != 2f)
        {
            _hub._snap.lineCastRange = 2f;
        }

        Vector3 dir = InputToDirection(forward, backward, left, right, up, down);
        // For example, dir (1,0,0) becomes (10,0,0) with the default strafeForce, and dir (0,0,1)
        // becomes (0,0,20).
        _hub._fly.driveDirection = new Vector3(dir.x * strafeForce,
            dir.y * forwardForce,
            dir.z * forwardForce);
    }
    #endregion

    /// <summary>
    /// Each call first assigns drag for the active mode and only then adds limb drag, so in either
    /// mode the added amount does not build up from frame to frame. For example, snapped with a
    /// foot grounded gives drag 2 + 2.5 = 4.5 and angular drag 2.5.
    /// </summary>
    public void DragStates()
    {
        if (_hub._fly.isActive)
        {
            
            if (_hub._fly.isStabilized)
            {
                _hub._rigidbody.drag = _hub._fly.stabilizedDrag;
                _hub._rigidbody.angularDrag = _hub._fly.stabilizedAngularDrag;

                // Stabilized flight also freezes rotation, and unstabilized flight releases it.
                _hub._rigidbody.freezeRotation = true;
            }

            if (!_hub._fly.isStabilized)
            {
                _hub._rigidbody.drag = _hub._fly.notStabilizedDrag;
                _hub._rigidbody.angularDrag = _hub._fly.notStabilizedAngularDrag;

                _hub._rigidbody.freezeRotation = false;
            }
        }

        if (_hub._snap.isActive)
        {
            _hub._rigidbody.drag = 2;
            _hub._rigidbody.angularDrag = 2;
        }

        if (_hub._characterIK.rightFoot_grounded || _hub._characterIK.leftFoot_grounded
            || _hub._characterIK.rightHand_grounded || _hub._characterIK.leftHand_grounded)
        {
            _hub._rigidbody.drag += foot_drag;
            _hub._rigidbody.angularDrag += foot_angularDrag;
        }
    }
}
