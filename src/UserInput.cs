/*
 * Reads the local player's keyboard and mouse into the PlayerInputMap pinput. Input is read only
 * for the local player, and not while _hub._life reports elimination or the menu's quit window is
 * open. Keys are read in Update and the mouse in LateUpdate. Axis values are overwritten each
 * time, but most bool flags are only ever set to true here, so they stay true until cleared
 * elsewhere. Fly-mode and walk-mode keys are read only while _hub._fly or _hub._snap is active.
 */
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class UserInput : NetworkBehaviour
{ 
    public float mouseSensitivity = 1f;
	[HideInInspector] public Hub 	        _hub	 		                = null;
	       public PlayerInputMap pinput;
	public bool onceDead;
    public float multiplicator;

#region Standard Unity Funcs
	void Awake()
	{
		// Created in Awake, so pinput exists before any Start or Update uses it; this replaces any
		// inspector value.
		pinput              = new PlayerInputMap(); 
	}
	void Start()
    {
		if (isLocalPlayer)
		{
            Cursor.lockState = CursorLockMode.Locked;  
            Cursor.visible = false;
		}
    }

	void Update()
	{
		// _hub starts null and is hidden from the inspector, so it must be assigned before the
		// local player's first Update.
		if (!isLocalPlayer)		         { return; } 
		if (_hub._life.eliminated)       { return; }
        // The quit-window check runs only when a menu is set.
        if (_hub._menu != null && _hub._menu.quitWindow.activeInHierarchy)   { return; }

		Keyboard();
    }

	void LateUpdate()
	{
		if (!isLocalPlayer)	             { return; }                                            
		if (_hub._life.eliminated)       { return; }
        if (_hub._menu != null && _hub._menu.quitWindow.activeInHierarchy)   { return; }                                       

		// Mouse runs under the same three gates as Keyboard.
		Mouse ();                    
	}

    void OnDrawGizmos()
    {
    }
#endregion

#region User Keybindings
	public void Keyboard()
	{
		
        ForAllModes();
        OnlyFlymode();
        OnlyWalkmode();
        Camera();
        ForDebugging();
        // Runs after all reads and uses the map's own multiplicator, not the field declared here;
        // e.g. an axis of 0.5 plus 0.2 gives 0.7.
        pinput.forwardBackward += pinput.multiplicator;
    }

        private void ForAllModes()
        {
            // The analog axes are assigned every frame, so releasing a key lowers them, unlike the
            // latched flags below.
            pinput.forwardBackward = Input.GetAxis("MoveFrontBack");
            pinput.leftRight  = Input.GetAxis("MoveLeftRight");

            if (Input.GetAxisRaw("MoveFrontBack") > 0) { pinput.forward = true; }
            if (Input.GetAxisRaw("MoveFrontBack") < 0) { pinput.backward = true; }
            if (Input.GetButton("Sprint"))             { pinput.fast     = true; }

            if (Input.GetAxisRaw("MoveLeftRight") > 0) { pinput.right = true; }
            if (Input.GetAxisRaw("MoveLeftRight") < 0) { pinput.left  = true; }
            
            // Lean is inverted: a positive raw axis gives -1, a negative one gives 1, and 0 clears
            // it.
            if (Input.GetAxisRaw("PitchLeftRight") > 0) { pinput.leanLeftRight = -1;}
            if (Input.GetAxisRaw("PitchLeftRight") == 0) { pinput.leanLeftRight = 0;}
            if (Input.GetAxisRaw("PitchLeftRight") < 0) { pinput.leanLeftRight = 1;}

            // snap latches on a single press; because forward and fast also latch, the three
            // needed for snapOnFront can come from different frames.
            if (Input.GetButtonDown("Snapping")) { pinput.snap = true; }
            if (pinput.snap && pinput.forward && pinput.fast)      
            {
                pinput.snapOnFront = true; 
            }       
        }
        private void OnlyFlymode()
        {
            // Up/down, Tab and snapOnTop are read only in fly mode.
            if (_hub._fly.isActive == false) { return; }

            if (Input.GetAxisRaw("MoveUpDown") > 0) { pinput.up   = true; }
            if (Input.GetAxisRaw("MoveUpDown") < 0) { pinput.down = true; }

            if (Input.GetKeyDown(KeyCode.Tab)) { pinput.stabilizers = true; Debug.Log("stabilizer key down"); }

            if (pinput.snap && pinput.up) {pinput.snapOnTop = true; }
        }
        private void OnlyWalkmode()
        {
            // Walk-mode input is gated on _hub._snap being active.
            if (_hub._snap.isActive == false) { return; }
           

            // Pressing or holding sets jumpAim, and releasing sets jump, so a tap sets jumpAim and
            // then jump a frame or more later.
            if (Input.GetButtonDown("Jump")) {Debug.Log("Jump Button Down"); pinput.jumpAim = true;}
            if (Input.GetButton("Jump")) {Debug.Log("Jump Button Hold");pinput.jumpAim = true;}
            if (Input.GetButtonUp("Jump")) {Debug.Log("Jump Button Up"); pinput.jump = true; }


            if (Input.GetAxisRaw("Crouch") > 0) { pinput.crouch = true; }

            // walk is the one flag recomputed each frame: it ends equal to forward, which is
            // itself latched.
            if (pinput.walk)  { pinput.walk = false; }
            if (pinput.forward)                                
            {            
                pinput.walk = true;
            }
            // run needs forward and sprint; slide also needs crouch.
            if (pinput.forward && pinput.fast)     {  pinput.run = true;}
            if (pinput.forward && pinput.fast && pinput.crouch) {  pinput.slide = true; }
        }       
        private void ForDebugging()
        {
            // T and K toggle, so each press flips the debug flag instead of latching it.
            if (Input.GetKeyDown("t"))                         { Debug.Log("t t-pose button down"); pinput.toTPose  = !pinput.toTPose; }
            if (Input.GetKeyDown("k"))                         { Debug.Log("k Kill button down"); pinput.selfKill   = !pinput.selfKill; }
        }
    
    private void Mouse()
    {
        // Raw deltas are scaled by sensitivity only, with no deltaTime factor.
        pinput.lookUpDown    = Input.GetAxis("Mouse Y") * mouseSensitivity;
	    pinput.lookLeftRight = Input.GetAxis("Mouse X") * mouseSensitivity;
	    if (Input.GetButtonDown("Fire1")) {pinput.fire1 = true;};
        if (Input.GetButtonDown("Fire2")) {pinput.fire2 = true;};
    }
    private void Camera()
    {
        if (Input.GetKeyDown("v")) {pinput.changeCam = true;}   
        // Fire2 is also read in Mouse; both only set the flag, so a press latches it once either
        // way.
        if (Input.GetButtonDown("Fire2")) {pinput.fire2 = true;}      
    }

#endregion


}
