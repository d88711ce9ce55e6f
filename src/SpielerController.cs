using UnityEngine;
using Mirror;

/// <summary>
/// Sends input to the server as Commands, the keys every fixed step and the mouse every frame, and
/// the server applies the physics.
/// </summary>
public class SpielerController : NetworkBehaviour
{
    public float speed = 1;
    public int clientFixedFrameCount;
    public int serverFixedFrameCount;
    
    public float clientTime;
    public float serverTime;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Server startet");

    }

    void FixedUpdate()
    {
        if (isServer)
        {
            // Logs on every fixed step on the server, for all players.
            Debug.Log("ServerTime = " + Time.time);
        }
        // Only the owning client sends Commands.
        if (!isLocalPlayer)
        {
            return;
        }

        TimeCount();   
        // Sends the client's Time.time so it can be compared with the server's log.
        CmdTimeCount(clientTime);
        InputMove();

    }

    void Update()
    {
        // Mouse deltas are per frame, so they are sent once a frame: raw, with no sensitivity or
        // deltaTime scaling, and applied as degrees on the server.
        if (isLocalPlayer)
        {
            CmdSendInputMouse(Input.GetAxis("Mouse Y"), Input.GetAxis("Mouse X"));
        }
    }

    void InputMove()
    {
        // Sends one Command per fixed step while the key is held, so impulses pile up at the
        // physics rate.
        if (Input.GetKey("w"))
        {
            CmdSendInputForward();
        }

        if (Input.GetKey("s"))
        {
            CmdSendInputBackward();
        }
    }

    [Command]
    public void CmdSendInputForward()
    {
        // Runs on the server; the Rigidbody is looked up on every call.
        GetComponent<Rigidbody>().AddForce(transform.forward * speed, ForceMode.Impulse);
    }
    [Command]
    public void CmdSendInputBackward()
    {
        GetComponent<Rigidbody>().AddForce(-transform.forward * speed, ForceMode.Impulse);
    }
    [Command]
    public void CmdSendInputMouse(float axisY, float axisX)
    {
        transform.Rotate(axisY, axisX, 0);
    }
    /// <summary>
    /// Local copies of the Command bodies for applying input without a network call.
    /// </summary>
    public void InputForward()
    {
        GetComponent<Rigidbody>().AddForce(transform.forward * speed, ForceMode.Impulse);
    }
    public void InputBackward()
    {
        GetComponent<Rigidbody>().AddForce(-transform.forward * speed, ForceMode.Impulse);
    }
    public void InputMouse(float axisY, float axisX)
    {
        transform.Rotate(axisY, axisX, 0);
    }

    public void TimeCount()
    {
        clientTime = Time.time;
    }
    [Command]
    public void CmdTimeCount(float timeCount)
    {
        Debug.Log("time = " + timeCount);
    }

}
