/*
 * Plays a hit sound and removes this hit effect object after liveTime seconds.
 */
using UnityEngine;

public class ShotHit : MonoBehaviour
{
  public float liveTime = 5.0f;
  public bool playerHit = false;

  public AudioSource audioSource;
  public AudioClip defaultHitSound;
  public AudioClip playerHitSound;



  void Start()
  {
    audioSource = GetComponent<AudioSource>();

    // playerHit must be set before Start runs, for example right after Instantiate, to select the
    // player clip.
    if (playerHit == true) { audioSource.clip = playerHitSound; }
    else { audioSource.clip = defaultHitSound; }
    audioSource.Play();
  }

  void Update()
  {
    // Destroy me after "liveTime" seconds
    Destroy(this.gameObject, liveTime);
  }
}
