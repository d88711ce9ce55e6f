// Stand-in for Final IK (namespace RootMotion.FinalIK): the aim solver's bones with their rotation
// limits, and the components that hold them. It solves nothing.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class RotationLimit : MonoBehaviour
    {
        public Quaternion defaultLocalRotation = Quaternion.identity;

        /// <summary>Stores the transform's current local rotation as the limit's default.</summary>
        public void SetDefaultLocalRotation() => defaultLocalRotation = transform.localRotation;
    }

    public class RotationLimitAngle : RotationLimit { }

    [Serializable]
    public class Bone
    {
        public RotationLimit rotationLimit;
    }

    [Serializable]
    public class IKSolverAim
    {
        public Bone[] bones = new Bone[0];
    }

    public class AimIK : MonoBehaviour
    {
        public IKSolverAim solver = new IKSolverAim();
    }

    public class AimController : MonoBehaviour { }
}
