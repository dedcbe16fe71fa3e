/*
 * Each frame, pulls this Rigidbody toward every GravityEmitter under "Solar System". Pull strength
 * falls off with distance, and the direction is built from the angle to the emitter by
 * GenerateNormals.
 */
using UnityEngine;

public class GravityReceiver : MonoBehaviour
{
    GravityEmitter[] gravs;
    Rigidbody rb;

    void Awake()
    {
        gravs = GameObject.Find("Solar System").GetComponentsInChildren<GravityEmitter>();
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        foreach (GravityEmitter emitter in gravs)
        {
            Vector3 directionVector = emitter.transform.position - transform.position;
            float dist = Vector3.Distance(emitter.transform.position, transform.position);

            float strength;
            if (dist < emitter.minRange)
            {
                strength = 1;
            }
            else if (dist >= emitter.minRange && dist < emitter.maxRange)
            {
                // Linear falloff from 1 at minRange to 0 at maxRange. Example: min 10, max 30 and
                // distance 20 give 0.5.
                strength = (1 - ((dist - emitter.minRange) / (emitter.maxRange - emitter.minRange)));
            }
            else
            {
                strength = 0;
            }

            bool flipZ = directionVector.y < 0;
            // Vector3.Angle is unsigned (0 to 180). The y sign check extends it to 0 to 360,
            // measured from the -x axis.
            float thetaAngle = Vector3.Angle(directionVector, Vector3.right * -1);
            
            if (!flipZ)
            {
                thetaAngle = thetaAngle * -1 + 360;
            }

            Vector3 normal = GenerateNormals(thetaAngle);
            Vector3 force = normal * emitter.massMultiplier * strength * Time.deltaTime ;
            rb.AddForce(force);
        }
    }
    /// <summary>
    /// Maps the angle to a direction whose |x| + |y| = 1, linear in angle rather than a unit
    /// circle, then negates it. Example: 315 gives (-0.5, 0.5) for an emitter up and to the left,
    /// and 360 gives (-1, 0).
    /// </summary>
    Vector3 GenerateNormals (float angle)
    {
        float xMod;
        if (0 <= angle && angle < 180)
        {
            xMod = ((angle-90)/-180)*2;
        }
        else
        {
            xMod = ((angle-270)/180)*2;
        }

        float yMod;
        if (0 <= angle && angle < 90)
        {
            yMod = (angle / 180) * 2;
        }
        else if (90 <= angle && angle < 270)
        {
            yMod = ((angle - 180) / -180) * 2;
        }
        else
        {
            yMod = ((angle - 360) / 180) * 2;
        }

        Vector3 dir = new Vector3(xMod, yMod, 0);
        dir *= -1;
        return dir;
    }
}
