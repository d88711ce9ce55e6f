/*
 * Wanders randomly: Movement picks a new per-frame x/y step in [-0.05, 0.05] after one second and
 * then every five seconds, and Update applies it in world space.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private float x;
    private float y;
    void Start()
    {
        InvokeRepeating("Movement", 1, 5);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(x,y,0,Space.World);
    }

    void Movement()
    {
        x = Random.Range(-0.05f, 0.05f);

        y = Random.Range(-0.05f, 0.05f);
    }
}
