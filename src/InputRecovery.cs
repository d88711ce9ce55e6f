/*
 * Clears the per-frame input flags in the Hub's user input at the end of every frame, then assigns
 * the result to the network input control's key map. LateUpdate runs after every Update of the
 * frame, so code reading the flags in Update sees them before they are reset.
 */
using Mirror;
using UnityEngine;

public class InputRecovery : MonoBehaviour
{
    [HideInInspector]
    public Hub _hub;

    #region Start & Update
    void FixedUpdate()
    {
    }
    private void LateUpdate()
    {
        // Movement, camera and self-kill flags are cleared only on the local player's instance;
        // other copies keep whatever values they hold.
        if (_hub._networkPlayerSetup.isLocalPlayer == true)
        {
            _hub._userInput.pinput.forward = false;
            _hub._userInput.pinput.backward = false;

            _hub._userInput.pinput.fast = false;

            _hub._userInput.pinput.right = false;
            _hub._userInput.pinput.left = false;
            _hub._userInput.pinput.rightPitch = false;
            _hub._userInput.pinput.leftPitch = false;

            _hub._userInput.pinput.up = false;
            _hub._userInput.pinput.down = false;

            _hub._userInput.pinput.selfKill = false;

            _hub._userInput.pinput.run = false;
            _hub._userInput.pinput.jumpAim = false;
            _hub._userInput.pinput.jump = false;
            _hub._userInput.pinput.crouch = false;
            _hub._userInput.pinput.slide = false;

            _hub._userInput.pinput.changeCam = false;
        }

        // These four flags are cleared on every instance, local or not.
        _hub._userInput.pinput.fire1 = false;
        _hub._userInput.pinput.fire2 = false;
        _hub._userInput.pinput.snap = false;
        _hub._userInput.pinput.stabilizers = false;

        // This assignment comes after the resets, so _playerKeyMap is given pinput in its cleared
        // state.
        _hub._networkInputControl._playerKeyMap = _hub._userInput.pinput;
    }
    #endregion
}
