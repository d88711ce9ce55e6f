/*
 * Draws a shrinking two-point laser and spawns a hit effect once, then removes its own object. The
 * caller must set laserStart, laserEnd and the hit flags before the first LateUpdate, which reads
 * them to place the effect.
 */
using UnityEngine;

public class LaserBullet : MonoBehaviour
{
    [HideInInspector]
    public Hub _hub;

    public int damage = 25;
    float startWidth = 0.1f;
    float endWidth = 0.1f;

    LineRenderer _lineRenderer;
    bool once;
    public bool onlyRenderBullet;
    public GameObject hitShotFX;

    public Vector3 laserStart;
    public Vector3 laserEnd;
    public Vector3 laserHitNormal;

    public bool isColliderhitted;
    public bool isPlayerhitted;

    Ray ray;
    RaycastHit rayHit;

    private void Update()
    {
        

        Destroy(gameObject, 1.5f);
    }

    private void LateUpdate()
    {
        if (!once)
        {
            InitLineRenderer();
            Renderhit();
            once = true;
        }
        
        // The endpoints are set again on every frame, so later changes to laserStart or laserEnd
        // still show.
        RenderLaser(laserStart, laserEnd);
    }

    private void InitLineRenderer()
    {
        _lineRenderer = GetComponent<LineRenderer>();
        _lineRenderer.enabled = true;
    }

    void RenderLaser(Vector3 start, Vector3 end)
    {
            // Lerping toward zero by deltaTime*3 shrinks the width by about 5% per frame at 60
            // fps, so 0.1 drops to roughly 0.005 after one second.
            startWidth = Mathf.Lerp(startWidth, 0f, Time.deltaTime * 3f);
            endWidth = Mathf.Lerp(endWidth, 0f, Time.deltaTime * 3f);

            _lineRenderer.startWidth = startWidth;
            _lineRenderer.endWidth = endWidth;

            _lineRenderer.SetPosition(0, start);
            _lineRenderer.SetPosition(1, end);

        
    }

    private void Renderhit()
    {
        if (isColliderhitted)
        {
            // FromToRotation turns the effect's up axis onto the surface normal at the end point.
            GameObject hit = Instantiate(hitShotFX, laserEnd, Quaternion.FromToRotation(Vector3.up, laserHitNormal));

            if (isPlayerhitted)
            {
                hit.GetComponent<ShotHit>().playerHit = true;
            } else
            {
                hit.GetComponent<ShotHit>().playerHit = false;
            }
        }
    }
}
