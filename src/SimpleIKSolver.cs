using UnityEngine;

/// <summary>
/// The joint chain settings that CharacterDebugger checks: the target, the joints and the angle
/// ranges each joint may turn in.
/// </summary>
public class SimpleIKSolver : MonoBehaviour
{
    public bool IsActive = true;
    public Transform Target;
    public JointEntity[] JointEntities = new JointEntity[0];

    [System.Serializable]
    public class JointEntity
    {
        public Transform Joint;
        public AngleRestriction AngleRestrictionRange = new AngleRestriction();
    }

    [System.Serializable]
    public class AngleRestriction
    {
        public bool xAxis;
        public bool yAxis;
        public bool zAxis;
        public float yMin;
        public float yMax;
        public float zMin;
        public float zMax;
    }
}
