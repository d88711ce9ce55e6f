/*
 * Plays the jetpack and suit sounds from a character's Hub state each frame. While flying with
 * forward held, a start clip plays once and a looping clip begins, and when either condition
 * stops, the loop is stopped and an end clip plays. Snap changes are found by comparing with the
 * previous frame's value. Start takes the object's first two AudioSources in component order, so
 * at least two are needed, and _hub is read in Update without a null check.
 */
using UnityEngine;

public class CharacterSFX : MonoBehaviour {

  [HideInInspector]
  public Hub _hub;

  public AudioSource[] _audioSourcesCollection;

  public AudioSource _jetpack_AudioSource;
  public AudioSource _suit_AudioSource;

  public AudioClip laserShot;
  public AudioClip laserHit_Environment;
  public AudioClip laserHit_Player;
  public AudioClip jetpack_Start;
  public AudioClip jetpack_Loop;
  public AudioClip jetpack_End;
  public AudioClip snap;
  public AudioClip unSnap;
  public AudioClip jump;
  private bool jetpackStarts;
  private bool jetpackEnds;
  private bool lastSnap;

  void Start()
  {
    //Initiales all AudioSources as array
    _audioSourcesCollection = gameObject.GetComponents<AudioSource>();

    //Distribute single each audio source into the variables
    _jetpack_AudioSource = _audioSourcesCollection[0];
    _suit_AudioSource = _audioSourcesCollection[1];
  }

  void Update()
  {
    if (_hub._fly.isActive)
    {
      if (_hub._userInput.pinput.forward)
      {
        jetpackStarts = true;

        // jetpackEnds latches that the loop is playing, so the start clip and Play run once per
        // press instead of every frame.
        if (!jetpackEnds)
        {
          _jetpack_AudioSource.PlayOneShot(jetpack_Start);
          _jetpack_AudioSource.clip = jetpack_Loop;
          _jetpack_AudioSource.loop = true;
          _jetpack_AudioSource.Play();

          jetpackEnds = true;
        }
      }
      else
      {
        jetpackStarts = false;
      }
    }
    else
    {
      jetpackStarts = false;
    }

    //when fly and lstick go backwards
    if (!jetpackStarts && jetpackEnds)
    {
      _jetpack_AudioSource.Stop();
      _jetpack_AudioSource.PlayOneShot(jetpack_End);
      jetpackEnds = false;
    }

    // lastSnap starts false, so if snap is already active on the first frame, the snap clip plays
    // then.
    if (lastSnap != _hub._snap.isActive)
    {
      if (_hub._snap.isActive)
        _suit_AudioSource.PlayOneShot(snap, 0.3f);

      if (!_hub._snap.isActive)
        _suit_AudioSource.PlayOneShot(unSnap, 0.3f);

        lastSnap = _hub._snap.isActive;
    }
  }
}
