/*
 * Places a humanoid's hand and foot IK targets on nearby surfaces found by raycasts and feeds them
 * to the shared Animator. Everything runs inside OnAnimatorIK in a fixed order: build the four
 * limb rays for whichever movement mode is active, cast them, move the handle transforms onto the
 * hits, hand the handles to the Animator as IK goals, then set animation-layer and IK weights from
 * the grounded flags. The public grounded flags, hits and handles stay valid after the pass, and
 * CharacterVFX reads them to place its friction particles. Start must have run first, because it
 * fills the handles, bones and layer indices that every pass uses.
 */
using UnityEngine;

public class CharacterIK : MonoBehaviour
{
    [HideInInspector] public Hub _hub;

    public bool isActive = true;

    public bool                 freeMode;
    public float                timer;
    public float                speeder;
    public bool                 debug;
    /// <summary>
    /// Inverted once in Start, so the layers ticked in the Inspector are the ones the limb raycasts
    /// ignore, and every other layer can be hit.
    /// </summary>
    public LayerMask            excludeRayColliders;
    public string               hand_L_animLayer2 = "flywallslideleft";
    public string               foot_L_animLayer2 = "";
    public string               hand_R_animLayer2 = "";
    public string               foot_R_animLayer2 = "";
    /// <summary>
    /// Overwritten on each pass by the active mode's ray setup: 0.9 in fly mode and 1.2 in snap
    /// mode. The Inspector value only matters until a mode first runs its setup.
    /// </summary>
    public float                rangeFeet = 1.2f;
    public float                rangeHands = 0.6f;
    /// <summary>
    /// Distance the foot IK goal is lifted along the surface normal above the ray hit, so the sole
    /// rests on the surface instead of the ankle.
    /// </summary>
    public float                sole = 0.1f;

    [Space]
    [Header("Arms IK Weight")]
    [Range(0.0f, 1.0f)] public float leftHand_wgt;
    [Range(0.0f, 1.0f)] public float rightHand_wgt;

    [Header("Legs IK Weight")]
    [Range(0.0f, 1.0f)] public float leftFoot_wgt;
    [Range(0.0f, 1.0f)] public float rightFoot_wgt;

    [Header("Body IK Weight")]
    [Range(0.0f, 1.0f)] public float lookIK_wgt;
    [Range(0.0f, 1.0f)] public float body_wgt;
    [Range(0.0f, 1.0f)] public float head_wgt;
    [Range(0.0f, 1.0f)] public float eyes_wgt;
    [Range(0.0f, 1.0f)] public float clamp_wgt;

    [Header("Body Transforms")]
    public Transform            head_Handle;
    public Transform            body_Handle;
    [Range(0.0f, 1.0f)] public float upperbodylayer;

    public Transform            lookAtTarget;

    public Transform            leftHand_Handle;
    public Transform            leftArm_Hint;
    public Transform            leftHand;

    public Transform            leftShoulder;
    
    Ray                         leftHand_Ray;
    /// <summary>
    /// Stays all-zero, so the shoulder-space point built from it in RaycastSetup_Snap is simply the
    /// shoulder's position.
    /// </summary>
    Vector3                     leftHand_rayWorldOffset = new Vector3(0.0f, 0.0f, 0.0f);
    [HideInInspector]           public RaycastHit leftHand_Hit;
    [HideInInspector]           public bool leftHand_grounded;
    Vector3                     leftHand_rayLocalOffset;

    /// <summary>
    /// Animator layer indices are looked up by name in Start. Unity returns -1 when a layer name is
    /// not found.
    /// </summary>
    int                         animLayerIndex_LeftHand;
    public float                animLayerWeight_LeftHand;

    public Transform            leftHand_weaponHandle;
    public Vector3              leftArmHint_weaponHandle_localPosition;

    public Transform            rightHand_Handle;
    public Transform            rightArm_Hint;
    public Transform            rightHand;

    public Transform            rightShoulder;

    Ray                         rightHand_Ray;
    [HideInInspector]       public RaycastHit rightHand_Hit;
    [HideInInspector]       public bool rightHand_grounded;

    Vector3                     rightHand_relativePosition;


    public Transform            leftFoot_Handle;
    public Transform            leftFoot;
    public Transform            leftFoot_Fly_Ray;

    [HideInInspector]       public Vector3 leftFoot_Fly_RayDirection;

    Ray                         leftFoot_Ray;
    [HideInInspector]       public RaycastHit leftFoot_Hit;
    [HideInInspector]       public bool leftFoot_grounded;
    Vector3                     leftFoot_relativePosition;
    Vector3                     leftFoot_LastPos;

    int                         animLayerIndex_LeftFoot;
    public float                animLayerWeight_LeftFoot;

    public Transform            rightFoot_Handle;
    public Transform            rightFoot;
    public Transform            rightFoot_Fly_Ray;

    [HideInInspector]       public Vector3 rightFoot_Fly_RayDirection;

    Ray                         rightFoot_Ray;
    [HideInInspector]       public RaycastHit rightFoot_Hit;
    [HideInInspector]       public bool rightFoot_grounded;
    Vector3                     rightFoot_relativePosition;
    Vector3                     rightFoot_LastPos;

    int                         animLayerIndex_RightFoot;
    public float                animLayerWeight_RightFoot;

    // Use this for initialization
    void Start()
    {
        // The Hub on the root object is the shared access point for the Animator, the movement
        // modes and the other components used below.
        _hub = transform.root.GetComponent<Hub>();

        // The handle and hint transforms are found by child path under this object. Transform.Find
        // returns null when a path does not exist, and every IK pass dereferences these handles.
        lookAtTarget = transform.Find("IK_LookController/IKH_LookAt");
        leftHand_Handle = transform.Find("Rig/Rig_LeftArm/IKH_leftHand");
        rightHand_Handle = transform.Find("Rig/Rig_RightArm/IKH_rightHand");
        leftFoot_Handle = transform.Find("Rig/Rig_LeftLeg/IKH_leftFoot");
        rightFoot_Handle = transform.Find("Rig/Rig_RightLeg/IKH_rightFoot");

        leftArm_Hint = transform.Find("Rig/Rig_LeftArm/IKH_leftHand/IKH_leftElbow");
        rightArm_Hint = transform.Find("Rig/Rig_RightArm/IKH_rightHand/IKH_rightElbow");

        leftFoot_Fly_Ray = transform.Find("leftFoot_Fly_Ray");
        rightFoot_Fly_Ray = transform.Find("rightFoot_Fly_Ray");

        // Flips the mask bits. Start must run only once for the mask to keep meaning "exclude".
        excludeRayColliders = ~excludeRayColliders;

        // Bones come from the humanoid avatar. The snap rays start at the foot and hand bones, and
        // both modes start the hand rays at the shoulder bones.
        leftHand = _hub._animator.GetBoneTransform(HumanBodyBones.LeftHand);
        rightHand = _hub._animator.GetBoneTransform(HumanBodyBones.RightHand);
        leftFoot = _hub._animator.GetBoneTransform(HumanBodyBones.LeftFoot);
        rightFoot = _hub._animator.GetBoneTransform(HumanBodyBones.RightFoot);

        leftShoulder = _hub._animator.GetBoneTransform(HumanBodyBones.LeftShoulder);
        rightShoulder = _hub._animator.GetBoneTransform(HumanBodyBones.RightShoulder);

        animLayerIndex_LeftHand = _hub._animator.GetLayerIndex("HandL_Fingers");
        animLayerIndex_LeftFoot = _hub._animator.GetLayerIndex("FootL");
        animLayerIndex_RightFoot = _hub._animator.GetLayerIndex("FootR");

        leftHand_weaponHandle = transform.Find("Hips/Spine/Spine1/RightShoulder/RightArm/RightForeArm/RightHand/Gun_Prototype/gunHandleGear");
    }

    void FixedUpdate()
    {
    }

    void OnAnimatorIK()
    {
        // The order below matters. Fly setup runs before snap setup, so when both modes are active
        // the snap rays and the 1.2 foot range win. The scan must come after the setup, the
        // handles are positioned from the fresh hits, and the goals read those handles.
        if (isActive == false) return;

        RaycastSetup_Fly();
        RaycastSetup_Snap();
        Raycast_Scan();
        PositionHandles();
        IK_Goals();
        AnimLayers_Weights();
        IK_Weights();
    }

    void Update()
    {
        if (isActive == false) return;
    }

    void LateUpdate()
    {
        if (isActive == false) return;
    }

    void IK_Goals()
    {
        //left hand
        _hub._animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHand_Handle.position);
        _hub._animator.SetIKRotation(AvatarIKGoal.LeftHand, leftHand_Handle.rotation);
        _hub._animator.SetIKHintPosition(AvatarIKHint.LeftElbow, leftArm_Hint.position);

        //right hand
        _hub._animator.SetIKPosition(AvatarIKGoal.RightHand, rightHand_Handle.position);
        _hub._animator.SetIKRotation(AvatarIKGoal.RightHand, rightHand_Handle.rotation);
        _hub._animator.SetIKHintPosition(AvatarIKHint.RightElbow, rightArm_Hint.position);

        //left foot
        if (leftFoot_grounded)
        {
            // PositionHandles has already moved the left foot handle to the hit point, so this
            // matches the right foot's use of the hit point. With sole 0.1 the goal sits 0.1 units
            // above the surface along its normal.
            _hub._animator.SetIKPosition(AvatarIKGoal.LeftFoot, leftFoot_Handle.position + leftFoot_Hit.normal * sole);

            // The foot rotation goal is sent only in fly mode. In snap mode only the position goal
            // is set.
            if (_hub._fly.isActive)
            {
                _hub._animator.SetIKRotation(AvatarIKGoal.LeftFoot, leftFoot_Handle.rotation);
            }
        }

        //right foot
        if (rightFoot_grounded)
        {
            _hub._animator.SetIKPosition(AvatarIKGoal.RightFoot, rightFoot_Hit.point + rightFoot_Hit.normal * sole);

            if (_hub._fly.isActive)
            {
                _hub._animator.SetIKRotation(AvatarIKGoal.RightFoot, rightFoot_Handle.rotation);
            }
        }
    }

    void AnimLayers_Weights()
    {
        // Each call starts every layer at zero, so a limb's layer is fully on only on passes where
        // its ray hit. For example, a left foot that loses contact drops its layer weight from 1
        // to 0 at once.
        animLayerWeight_LeftHand = 0.0f;
        animLayerWeight_LeftFoot = 0.0f;
        animLayerWeight_RightFoot = 0.0f;

        if (leftHand_grounded) animLayerWeight_LeftHand = 1.0f;

        // The foot layers can only turn on in fly mode. Outside it they stay at zero even when the
        // feet are grounded.
        if (_hub._fly.isActive)
        {
            if (leftFoot_grounded) animLayerWeight_LeftFoot = 1.0f;
            if (rightFoot_grounded) animLayerWeight_RightFoot = 1.0f;
        }

        _hub._animator.SetLayerWeight(animLayerIndex_LeftHand, animLayerWeight_LeftHand);
        _hub._animator.SetLayerWeight(animLayerIndex_LeftFoot, animLayerWeight_LeftFoot);
        _hub._animator.SetLayerWeight(animLayerIndex_RightFoot, animLayerWeight_RightFoot);
    }

    void IK_Weights()
    {
        if (leftHand_grounded)
        {
            // Rises at 2 per second, so a full fade from 0 to 1 takes about half a second. At a
            // deltaTime of 0.02 each pass adds 0.04, and the next line clamps any overshoot to 1.
            if (leftHand_wgt < 1.0f) leftHand_wgt += Time.deltaTime * 2.0f;
            if (leftHand_wgt > 1.0f) leftHand_wgt = 1.0f;
        }
        if (leftHand_grounded == false)
        {
            if (leftHand_wgt > 0.0f) leftHand_wgt -= Time.deltaTime * 2.0f;
            if (leftHand_wgt < 0.0f) leftHand_wgt = 0.0f;
        }

        if (_hub._snap.isActive)
        {
            // While the "moving" parameter is set, the foot weights follow the animator float
            // curves so each foot plants only during its contact phase. When standing still, both
            // feet are fully pinned.
            if (_hub._animator.GetBool("moving"))
            {
                leftFoot_wgt = _hub._animator.GetFloat("leftFootCurve");
                rightFoot_wgt = _hub._animator.GetFloat("rightFootCurve");
            }
            else
            {
                leftFoot_wgt = 1.0f;
                rightFoot_wgt = 1.0f;
            }
        }

        // Runs after the snap block, so fly mode overrides the snap foot weights when both modes
        // are active. Each foot is then either fully on or fully off according to its hit.
        if (_hub._fly.isActive)
        {
            leftFoot_wgt = 0.0f;

            if (leftFoot_grounded)
            {
                leftFoot_wgt = 1.0f;
            }

            rightFoot_wgt = 0.0f;

            if (rightFoot_grounded)
            {
                rightFoot_wgt = 1.0f;
            }
        }

        SetBodyIKWeights(lookIK_wgt, body_wgt, head_wgt, eyes_wgt, clamp_wgt, lookAtTarget);

        // Each limb uses one weight for position, rotation and its knee or elbow hint together.
        _hub._animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHand_wgt);
        _hub._animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, leftHand_wgt);
        _hub._animator.SetIKHintPositionWeight(AvatarIKHint.LeftElbow, leftHand_wgt);

        _hub._animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHand_wgt);
        _hub._animator.SetIKRotationWeight(AvatarIKGoal.RightHand, rightHand_wgt);
        _hub._animator.SetIKHintPositionWeight(AvatarIKHint.RightElbow, rightHand_wgt);

        _hub._animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, leftFoot_wgt);
        _hub._animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, leftFoot_wgt);
        _hub._animator.SetIKHintPositionWeight(AvatarIKHint.LeftKnee, leftFoot_wgt);

        _hub._animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, rightFoot_wgt);
        _hub._animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, rightFoot_wgt);
        _hub._animator.SetIKHintPositionWeight(AvatarIKHint.RightKnee, rightFoot_wgt);
    }

    /// <summary>
    /// Public so other components can drive look-at directly. lookAtTarget must be non-null, since
    /// its position is read.
    /// </summary>
    public void SetBodyIKWeights(float all_wgt, float body_wgt, float head_wgt, float eyes_wgt, float clamp_wgt, Transform lookAtTarget)
    {
        _hub._animator.SetLookAtWeight(all_wgt, body_wgt, head_wgt, eyes_wgt, clamp_wgt);
        _hub._animator.SetLookAtPosition(lookAtTarget.position);
    }

    void KeepRelative()
    {
        leftFoot_Handle.position = transform.TransformPoint(leftFoot_relativePosition);
        rightFoot_Handle.position = transform.TransformPoint(rightFoot_relativePosition);
    }

    void PositionHandles()
    {
        if (leftHand_grounded)
        {
            // The hand is pushed 0.03 units off the surface along the hit normal. Its rotation
            // points forward along the character's up axis, with the palm's up following the
            // surface normal.
            leftHand_Handle.position = leftHand_Hit.point + leftHand_Hit.normal * 0.03f;
            leftHand_Handle.rotation = Quaternion.LookRotation(transform.up, leftHand_Hit.normal);
        }

        // Ungrounded handles keep their previous position, and only the weights decide how much
        // those stale targets still pull the limb.
        if (leftFoot_grounded)
        {
            leftFoot_Handle.position = leftFoot_Hit.point;
        }

        if (rightFoot_grounded)
        {
            rightFoot_Handle.position = rightFoot_Hit.point;
        }
    }

    void RaycastSetup_Fly()
    {
        // In flight the hand rays shoot straight out sideways from each shoulder along the
        // character's right axis. The foot rays start at dedicated child transforms and point
        // along the character's down axis.
        if (_hub._fly.isActive)
        {
            //leftHand 
            leftHand_Ray = new Ray(leftShoulder.position, -transform.right);
            // The hit structs are cleared here, but Raycast_Scan overwrites them through its out
            // parameters anyway.
            leftHand_Hit = new RaycastHit();

            //rightHand 
            rightHand_Ray = new Ray(rightShoulder.position, transform.right);
            rightHand_Hit = new RaycastHit();

            //left foot
            leftFoot_Fly_RayDirection = -transform.up;
            leftFoot_Ray = new Ray(leftFoot_Fly_Ray.position, leftFoot_Fly_RayDirection);
            leftFoot_Hit = new RaycastHit();

            //right foot
            rightFoot_Fly_RayDirection = -transform.up;
            rightFoot_Ray = new Ray(rightFoot_Fly_Ray.position, rightFoot_Fly_RayDirection);
            rightFoot_Hit = new RaycastHit();

            rangeFeet = 0.9f;
        }
    }

    void RaycastSetup_Snap()
    {
        if (_hub._snap.isActive)
        {
            //leftHand 
            leftHand_rayLocalOffset = leftShoulder.TransformPoint(leftHand_rayWorldOffset);
            // The left hand ray follows the left shoulder bone's own negative right axis. The
            // right hand ray starts at the right hand bone and uses the character's right axis.
            leftHand_Ray = new Ray(leftShoulder.position, -leftShoulder.right);
            leftHand_Hit = new RaycastHit();

            //rightHand 
            rightHand_Ray = new Ray(rightHand.position, transform.right);
            rightHand_Hit = new RaycastHit();

            //left foot
            leftFoot_Ray = new Ray(leftFoot.position + transform.up, -transform.up);
            leftFoot_Hit = new RaycastHit();

            //right foot
            rightFoot_Ray = new Ray(rightFoot.position + transform.up, -transform.up);
            rightFoot_Hit = new RaycastHit();

            rangeFeet = 1.2f;
        }
    }

    /// <summary>
    /// Every limb's grounded flag is rewritten on each pass. If no mode is active, the rays left
    /// over from the last setup are cast again.
    /// </summary>
    void Raycast_Scan()
    {
        // Hands use the shorter rangeHands distance of 0.6 by default. The feet use rangeFeet,
        // which the mode setup just chose.
        if (Physics.Raycast(leftHand_Ray, out leftHand_Hit, rangeHands, excludeRayColliders))
        {
            leftHand_grounded = true;
        }
        else
        {
            leftHand_grounded = false;
        }

        if (Physics.Raycast(rightHand_Ray, out rightHand_Hit, rangeHands, excludeRayColliders))
        {
            rightHand_grounded = true;
        }
        else
        {
            rightHand_grounded = false;
        }

        if (Physics.Raycast(leftFoot_Ray, out leftFoot_Hit, rangeFeet, excludeRayColliders))
        {
            leftFoot_grounded = true;
        }
        else
        {
            leftFoot_grounded = false;
        }

        if (Physics.Raycast(rightFoot_Ray, out rightFoot_Hit, rangeFeet, excludeRayColliders))
        {
            rightFoot_grounded = true;
        }
        else
        {
            rightFoot_grounded = false;
        }

    }

    void ForNextUpdate_RelativePositions()
    {
        // Stores the foot handles in this object's local space, and KeepRelative turns them back
        // into world positions.
        leftFoot_relativePosition = transform.InverseTransformPoint(leftFoot_Handle.position);
        rightFoot_relativePosition = transform.InverseTransformPoint(rightFoot_Handle.position);
    }
}
