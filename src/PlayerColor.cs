/*
 * Tints two mesh regions with a color synchronized over the network. The color is applied once at
 * Start. While the player's life points are at or below zero, both regions pulse between white and
 * black. Once the player is alive again, the synced color is restored.
 */
using Mirror;
using UnityEngine;

public class PlayerColor : NetworkBehaviour
{
  [HideInInspector] public Hub _hub;

  public GameObject ColorRegion1;
  public GameObject ColorRegion2;
  /// <summary>
  /// Because Update compares against this value, a later synced change is also applied while the
  /// player is alive.
  /// </summary>
  [SyncVar] public Color color;
  Material avatarMaterial;



    private void Start()
    {
        ColorRegion1.GetComponent<Renderer>().material.color = color;
        ColorRegion2.GetComponent<Renderer>().material.color = color;
    }

  void Update()
    {
    if (_hub._life.lifepoints_current<= 0)
    {
      // PingPong(Time.time * 2, 1) sweeps 0→1→0 once per second. At t = 0.25 it gives 0.5, a mid
      // grey.
      ColorRegion1.GetComponent<Renderer>().material.color = Color.Lerp(Color.white, Color.black, Mathf.PingPong(Time.time * 2, 1));
      ColorRegion2.GetComponent<Renderer>().material.color = Color.Lerp(Color.white, Color.black, Mathf.PingPong(Time.time * 2, 1));
    }
    else
    {
      // Only region 1 is checked, so the restore runs on the first alive frame after flashing and
      // then stops.
      if (_hub._life.lifepoints_current > 0 && ColorRegion1.GetComponent<Renderer>().material.color != color)
      {
        ColorRegion1.GetComponent<Renderer>().material.color = color;
        ColorRegion2.GetComponent<Renderer>().material.color = color;
      }
    }



  }
}
