/*
 * In each LateUpdate, calls SetDefaultLocalRotation on every bone of the root object's AimIK that
 * has a rotation limit.
 */
using UnityEngine;
using RootMotion.FinalIK;

public class IKRotationLimitSetup : MonoBehaviour
{
    public AimIK aimIK; 
    private void Start() {
        
        aimIK = transform.root.GetComponent<AimIK>();
    }
    void Update()
    {
        
    }

    void LateUpdate()
    {
        for (int i = 0; i < aimIK.solver.bones.Length; i++)
        {
            if (aimIK.solver.bones[i].rotationLimit !=null)
            {
                aimIK.solver.bones[i].rotationLimit.SetDefaultLocalRotation();
            }
        }
    }
}
