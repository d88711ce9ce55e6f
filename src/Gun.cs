/*
 * Handles firing one weapon, with the shot split between a frame trigger and the work done in
 * LateUpdate. Trigger counts each request and sets a flag. LateUpdate then does at most one shot
 * per frame: a hit raycast if this instance makes hit data, a laser bullet visual if it renders
 * bullets, and a sound. After that it applies recoil to the aiming look-at target and clears the
 * flag. A hit on a player that is not eliminated flags damage to be sent over the network,
 * together with the target's network id.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
	[HideInInspector] public Hub _hub;

	public bool isActive = true;

	[Space]
	[Header("Dependencies")]
	public GameObject weapon;
	public bool shot;
	public bool raycast;
	public Transform muzzle;
	public GameObject bullet;
	public Vector3 shot_Position;
	public Quaternion shot_Rotation;

	[Space]
	[Header("Feedback")]
	public bool hasFeedback;
	public Transform aimingIKLookAt;
	public float feedbackTearUp = 10.0f;
	public float spread = 0.1f;
	Vector3 feedbackLookAtPos;
	bool feedback;

    [Space]
    [Header("Weapon Settings")]
    public int damagePoints = 25;
    public bool giveDamage;
    [HideInInspector] public Vector3 net_HitShot;

    Ray ray;
    public RaycastHit rayHit;
    public GameObject bulletInstance;
    public Vector3 hitPoint;
    public Vector3 hitNormal;
    public Vector3 muzzlePos;
    public Vector3 muzzleDir;
    public Quaternion muzzleRot;

    public bool anyHit;
    public bool playerHit;

    public uint hittedPlayerNetId;
    public bool renderBullet;
    public bool makeHitData;
    bool trigger;
    bool sendAlways;

    /// <summary>
    /// Incremented on every Trigger call, even when several arrive in one frame and produce a
    /// single shot. When this instance does not make hit data, the count is compared with the
    /// networked shot count.
    /// </summary>
    public int shotCounter;

    public AudioClip laserShotSound;

	// Use this for initialization
	void Start ()
	{
		if (weapon == null)
		{
			Debug.LogWarning ("No Weapon assigned to Gun Script");
		}
	}

	void LateUpdate ()
	{
		if (trigger)
		{
            if (makeHitData == false && _hub._networkPlayerSetup.debugShot)
            {
                Debug.Log("GUN " + _hub._networkPlayerSetup.netId + " no hit data " + _hub._networkInputShot.shotCount + " hitPos " + _hub._networkInputShot.hitPoint + " hitNormal " + _hub._networkInputShot.hitNormal + " anyHit " +_hub._networkInputShot.anyHit);
            }
            Raycast();
            Shot();
            Sound();
        }
		// Runs every frame so the recoil offset keeps easing back even when no shot fired.
		Feedback();

        // Cleared last, after Feedback has read it, so any number of Trigger calls within one
        // frame collapse into one shot.
        trigger = false;
    }

    public void Trigger(bool input)
    {
        if (input)
        {
            trigger = true;
            shotCounter++;

            if (_hub._networkPlayerSetup.debugShot)
            {
                Debug.Log("GUN " + _hub._networkPlayerSetup.netId + " Shot Count " + shotCounter);
            }

            if (makeHitData == false)
            {
                if (shotCounter != _hub._networkInputShot.shotCount)
                {
                    if (_hub._networkPlayerSetup.debugShot)
                    {
                        Debug.LogWarning("Shot Count is not syncron NIC " + _hub._networkInputShot.shotCount + " GUN " + shotCounter);
                    }
                }
            }

        }
    }

	void Raycast()
	{
        // Only the instance that makes hit data casts rays. Otherwise the hit fields keep whatever
        // values they already hold, and Shot uses those values.
        if (makeHitData == false) return;

        if (_hub._networkPlayerSetup.debugShot == true)
        {
            Debug.Log("Raycast shot");
        }

        // The hit flags are reset before each cast, so a miss never reports the previous shot's
        // target.
        anyHit = false;
        playerHit = false;
        giveDamage = false;
        ray = new Ray(muzzle.position, muzzle.forward);
		// The ray has no distance limit or layer mask, so it can hit any collider in the scene,
		// including the shooter's own.
		if (Physics.Raycast (ray, out rayHit))
		{
            anyHit = true;
            hitPoint = rayHit.point;
            hitNormal = rayHit.normal;

            if (rayHit.collider.tag == "Enemy")
			{
				Debug.Log (rayHit.collider.name);
				rayHit.collider.GetComponentInChildren<ParticleSystem> ().Play ();
				// The first child is detached before the object is destroyed, so that child, which
				// may hold the effect being played, outlives the destroyed enemy.
				rayHit.collider.transform.GetChild (0).parent = null;
				Destroy (rayHit.collider.gameObject);
			}

            if (rayHit.collider.tag == "Player")
			{
                if (_hub._networkPlayerSetup.debugDamage)
                {
                    Debug.Log("hitted palyer: " + rayHit.collider.transform.root.name);
                }
                playerHit = true;

                if (rayHit.collider.transform.root.GetComponent<Life>().eliminated == false)
                {
                    NOC_Damage();
                }
			}
		} else
		{
			// On a miss the bullet visual still needs an end point, so it is placed 30 units along
			// the muzzle ray.
			hitPoint = ray.GetPoint (30.0f);
		}
    }

	public void Shot()
    {
        if (renderBullet == false) return;

        if (_hub._networkPlayerSetup.debugShot == true)
        {
            Debug.Log("GUN  " + _hub._networkPlayerSetup.netId + " Render shot " + shotCounter);
        }

        // The bullet is handed its start, end, normal and hit flags, so the laser visual can be
        // drawn between them without casting its own ray.
        bulletInstance = Instantiate(bullet, muzzle.position, muzzle.rotation);
        bulletInstance.transform.position = muzzle.position;
        bulletInstance.transform.rotation = muzzle.rotation;
        bulletInstance.GetComponent<LaserBullet>()._hub = _hub;
        bulletInstance.GetComponent<LaserBullet>().laserStart = muzzle.position;
        bulletInstance.GetComponent<LaserBullet>().laserEnd = hitPoint;
        bulletInstance.GetComponent<LaserBullet>().laserHitNormal = hitNormal;
        bulletInstance.GetComponent<LaserBullet>().isColliderhitted = anyHit; 
        bulletInstance.GetComponent<LaserBullet>().isPlayerhitted = playerHit;
    }

	void Feedback()
	{
		if (hasFeedback == false) return;

		if (trigger == true)
		{
			// Each shot kicks the target up by feedbackTearUp, 10 units by default, in its
			// parent's space, plus a random sideways offset within ±spread. For example, a start
			// at zero with spread 0.1 might land at (0.07, 10, 0).
			feedbackLookAtPos = aimingIKLookAt.localPosition + new Vector3(0.0f, feedbackTearUp, 0.0f);
			feedbackLookAtPos.x += Random.Range(-spread, spread);
			aimingIKLookAt.localPosition = feedbackLookAtPos;
		}

		// The offset eases back toward zero. At 60 frames per second the blend factor is about
		// 0.033, so roughly 3.3% of the remaining offset is removed each frame.
		aimingIKLookAt.localPosition = Vector3.Lerp (aimingIKLookAt.localPosition, Vector3.zero, Time.deltaTime * 2.0f);
	}

    void NOC_Damage()
    {
        GameObject collObj = rayHit.collider.gameObject;
        // The hit collider's root must carry a NetworkPlayerSetup. The damage itself is only
        // flagged here, and the network output component sends it later.
        hittedPlayerNetId = collObj.transform.root.GetComponent<NetworkPlayerSetup>().netId;
        _hub._networkOutputControl.sendDamage = true;
        _hub._networkInputDamage.hitOnNetId = hittedPlayerNetId;

        if (_hub._networkPlayerSetup.debugDamage)
        {
            Debug.Log("GUN " + _hub._networkPlayerSetup.netId + " Bullet " + damagePoints + " damage from netID " + _hub._networkOutputControl.netId);
        }
    }

    void Sound()
    {
        // Needs an AudioSource on the weapon object. It plays at half volume and overlaps any
        // earlier shot sounds.
        weapon.GetComponent<AudioSource>().PlayOneShot(laserShotSound, 0.5f);
    }
}
