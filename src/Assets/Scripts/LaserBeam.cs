/*
 * Fires a jittery laser while Y is held: each frame it heats the gun, pushes the player back,
 * raycasts from myTransform along its forward and draws a noisy LineRenderer to the nearest hit or
 * maxLength. Aliens on the ray lose health and are shoved. Heat rises by laserHeatInduction per
 * firing frame and falls by lasetHeatRadiation per frame; reaching maxTemp locks firing until it
 * drops to half. The gauge width tracks the temperature.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaserBeam : MonoBehaviour
{

    public float laserWidth = 1f; //Laser width
    public float noise = 1f; //Noise in the laser
    public float maxLength = 50f; //Length of the laser
    public Color color = Color.red; //Color of the laser
    LineRenderer lineRenderer; //LineRenderer
    /// <summary>
    /// Number of line vertices, one per world unit of beam; UpdateLength sets it before RenderLaser
    /// fills them.
    /// </summary>
    int length;
    public float maxTemp = 290f; //Max temperaurte of the gun
    public float laserHeatInduction = 100f; //Temp of the laser
    public float currentTemp; //Current temp
    public float lasetHeatRadiation; //How quickly the laser is cooling
    public RectTransform gauge; //Temperature gauge
    /// <summary>
    /// Reallocated by UpdateLength each firing frame to exactly length entries.
    /// </summary>
    Vector3[] position;
    public Transform myTransform;
    Transform endEffectTransform;
    Transform endSparkEffectTransform;
    public Light endEffect; //The end of the laser
    public ParticleSystem endSparkEffect; //Particles on the end
    Vector3 offset;
    public GameObject player; //Player
    public bool coolingDown; //If the gun is cooling down

    // Use this for initialization
    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.startWidth = laserWidth; //Set the laser start to the width
        lineRenderer.endWidth = laserWidth; //Same for the end
        offset = Vector3.zero;
        if (endEffect)
        {
            endEffectTransform = endEffect.transform;
        }
        if (endSparkEffect)
        {
            endSparkEffectTransform = endSparkEffect.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Cooling runs every frame, firing or not, and stops once the temperature falls below 3.
        if (currentTemp >= 3f)
        {
            currentTemp -= lasetHeatRadiation; //Cool the laser over time
        }
        if (Input.GetKey(KeyCode.Y)) //Fire the lazer
        {
            // With defaults, starting from 0 it fires at 0, 100 and 200, reaching 300, and the
            // check below then locks the gun.
            if ((currentTemp <= maxTemp) && (!coolingDown)) //If laser isn't overheating fire
            {
                RenderLaser();
                currentTemp += laserHeatInduction; //Heat laser
                player.GetComponent<Rigidbody>().AddForce(-player.transform.forward * 10f);
            }
            if (currentTemp >= maxTemp) //Stop firing
            {
                coolingDown = true;
                lineRenderer.positionCount = 0;
                if (endEffect.enabled)
                {
                    endEffect.enabled = false;
                }
                if (endSparkEffect.isPlaying)
                {
                    endSparkEffect.Stop();
                }
            }
            // This unlock sits inside the Y branch, so the lock clears only while Y is held and
            // the temperature is at or below 145 with the default maxTemp.
            if (currentTemp <= maxTemp / 2f) //Cooled down enough to fire again
            {
                coolingDown = false;
            }
        }
        else
        {
            //Stops the laser
            lineRenderer.positionCount = 0;
            if (endEffect.enabled)
            {
                endEffect.enabled = false;
            }
            if (endSparkEffect.isPlaying)
            {
                endSparkEffect.Stop();
            }
        }
        //Updates temperature gauge
        gauge.sizeDelta = new Vector2(currentTemp, 65f);
        // Width equals the temperature and the centre moves by half of it, so with a centred pivot
        // the left edge stays at x = 5.
        gauge.anchoredPosition = new Vector2((currentTemp / 2) + 5f, -37.5f);
    }

    /// <summary>
    /// UpdateLength first sets length and the vertex array, then each vertex i sits i units along
    /// forward with up to ±noise of jitter per axis. Vertex 0 is pinned to the muzzle without
    /// jitter. If the nearest hit rounds to 0, no vertices are drawn.
    /// </summary>
    void RenderLaser()
    {
        UpdateLength();
        lineRenderer.startColor = color;
        lineRenderer.endColor = color;

        for (int i = 0; i < length; i++)
        {
            //Sets the length of the laser
            offset.x = myTransform.position.x + (i * myTransform.forward.x) + Random.Range(-noise, noise);
            offset.z = myTransform.position.z + (i * myTransform.forward.z) + Random.Range(-noise, noise);
            offset.y = myTransform.position.y + (i * myTransform.forward.y) + Random.Range(-noise, noise);
            position[i] = offset;
            position[0] = myTransform.position;
            lineRenderer.SetPosition(i, position[i]);
        }
    }

    void UpdateLength()
    {
        RaycastHit[] hits;

        //Raycast from the gun to the length of the max length
        hits = Physics.RaycastAll(myTransform.position, myTransform.forward, maxLength);
        //Farthest first, so the nearest hit sets the length
        System.Array.Sort(hits, (a, b) => b.distance.CompareTo(a.distance));

        // Every hit, nearest last, overwrites length, the array, the end effects and
        // positionCount, so the nearest one wins; a hit at 12.6 gives 13 vertices.
        for (int i = 0; i < hits.Length; i++)
        {
            //Checks to see how far the raycast hit
            length = (int)Mathf.Round(hits[i].distance);

            position = new Vector3[length];
            if (endEffect)
            {
                endEffectTransform.position = hits[i].point;
                endSparkEffectTransform.position = hits[i].point;
                if (!endEffect.enabled)
                {
                    endEffect.enabled = true;
                }
                if (!endSparkEffect.isPlaying)
                {
                    endSparkEffect.Play();
                }
            }

            lineRenderer.positionCount = length;

            //Damages aliens
            if (hits[i].transform.gameObject.tag == "Alien")
            {
                // Damage reaches every alien on the ray, not just the nearest, at 0.05 per frame,
                // so default health 5 lasts 100 frames of contact.
                hits[i].transform.gameObject.GetComponent<AlienScript>().health -= 0.05f;
                hits[i].transform.gameObject.GetComponent<Rigidbody>().AddForce(transform.forward * 10f);
            }
        }
        if (hits.Length == 0)
        {
            //Turns off beam if there's nothing to be hit
            if (endEffect)
            {
                if (endEffect.enabled)
                {
                    endEffect.enabled = false;
                }
                if (endSparkEffect.isPlaying)
                {
                    endSparkEffect.Stop();
                }
            }

            // With no hit the beam runs its full maxLength, 50 by default or 200 while the scope
            // is out.
            length = (int)maxLength;

            position = new Vector3[length];
            lineRenderer.positionCount = length;
        }
    }
}
