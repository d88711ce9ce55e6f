/*
 * Declares plain data with no methods: an enum of bloom and flare choices, and two structs. One
 * struct holds on/off switches for a character's features and the other holds one reading of
 * player input. Every field of a new struct starts false or zero.
 */
using UnityEngine;


/// <summary>
/// The values are set explicitly, so a stored or cast integer keeps its meaning regardless of
/// declaration order. Bloom is 1 and Flare is 2, even though Flare is listed first.
/// </summary>
public enum LensFlareTypes
{
    BloomAndFlare = 0,
    Flare = 2,
    Bloom = 1,
}

public struct CharacterFeatureMap
{
    public bool ragdoll;
    public bool magnetSwitch;
    public bool flyMovement;
    public bool snapMovement;
    public bool collisionDamper;
    public bool lookControl;
    public bool gun;
    public bool rootFollowLook;
    public bool tPSCamera;

    // for fast checks if something is true, all above
    public bool jump;
    public bool snap;

    public bool animActive;
    public bool isLocalCharacterIKActive;
    public bool localGUIActive;
    public bool renderBullet;
    public bool hitInfoBullet;
    public bool onlyRender;
}

public struct PlayerInputMap
{
    /// <summary>
    /// Space and Header only lay out the Inspector; they change nothing at runtime.
    /// </summary>
    [Space]
    [Header("Look Settings")]
    public float lookUpDown;
    public float lookLeftRight;
    public float leanLeftRight;

    [Space]
    [Header("For all Movements")]
    public bool forward;
    public bool backward;
    public bool left;
    public bool right;
    public bool fast;
    public bool leftPitch;
    public bool rightPitch;
    public bool up;
    public bool down;
    public bool crouch;
    public bool snap;
    public bool fire1;
    public bool fire2;
    public bool changeCam;


    [Header("Movement Combos")]
    public bool slide;
    public bool snapOnFront;
    public bool snapOnTop;



    [Space]
    [Header("Only Walk Mode")]
    public float leftRight;
    public float forwardBackward;
    public float multiplicator;


    [Header("Walk Combos")]
    public bool walk;
    public bool run;
    public bool turbo;
    public bool jumpAim;
    public bool jump;

    [Space]
    [Header("Only Fly mode")]
    public bool stabilizers;

    [Space]
    [Header("For Debug")]
    public bool toTPose;
    public bool selfKill;
}
