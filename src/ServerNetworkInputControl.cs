/*
 * Holds a player's server-side shot, damage, death and input state as public fields. Of these,
 * getDeath, respawnTimer, respawn and isKinematic are SyncVars, which Mirror copies from server to
 * clients. Start looks up the scene object named Match(Clone), and Update does nothing.
 */
using UnityEngine;
using Mirror;

public class ServerNetworkInputControl : NetworkBehaviour
{

	[HideInInspector] public Hub _hub;        
	public GameObject match;	                           
    [Space]
    [Header("Server Shot")]
    public Vector3   hitPoint;
    public Vector3   hitNormal;
    public bool      anyHit;
    public int shotCount;
    public int lastShotCount;

    [Space]
    [Header("Server Damage")]
    public uint  hitByNetId;
    public uint  hitOnNetId;
    public uint  youKilledNetId;
    public bool  giveKillerEliminatedID;
    public int damagePoints;
    public bool getDamage;
    public bool giveYourDamageDataToClients;
    public bool doRenderShot;
    public bool getSnapInput;


    [Space]
    [Header("Server Player Death")]
    [SyncVar]   public bool             getDeath;
                public bool             resetPlayer; 
    [SyncVar]   public float            respawnTimer;
    [SyncVar]   public bool             respawn;
    [SyncVar]   public bool isKinematic;

                public PlayerInputMap _playerKeyMap;
    [Space] [Header("Server User Input")]
                public Quaternion lookRotation;

    /// <summary>
    /// Unity appends (Clone) to instantiated objects, so this finds a Match prefab instance; with
    /// no such active object, match stays null.
    /// </summary>
    private void Start() { match = GameObject.Find("Match(Clone)");  }

	void Update()
	{
		
	}
}
