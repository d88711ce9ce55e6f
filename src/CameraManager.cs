using UnityEngine;

/// <summary>
/// Shows the local player's view through the third-person camera, or the first-person one after
/// ChangeCamera; while isActive is false (a copy that is not the local player) both stay off.
/// </summary>
public class CameraManager : MonoBehaviour
{
    [HideInInspector] public Hub _hub;

    public Camera tpsCam;
    public Camera fpsCam;
    public bool isActive = true;
    bool firstPerson;

    /// <summary>
    /// Runs after CharacterControlCenter's Update has handed on this frame's switch input.
    /// </summary>
    void LateUpdate()
    {
        tpsCam.enabled = isActive && !firstPerson;
        fpsCam.enabled = isActive && firstPerson;
    }

    public void ChangeCamera(bool input)
    {
        if (input)
        {
            firstPerson = !firstPerson;
        }
    }
}
