/*
 * Orbits this object around pivot by rotating its offset in the XY plane every frame at
 * angularspeed radians per second, keeping z unchanged.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{

    public float angularspeed;
    public Transform pivot;
    float angle;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Only this frame's step, not a running total, because the rotation is applied to the
        // already moved position.
        angle = angularspeed * Time.deltaTime;
        // Standard 2D rotation of the offset from pivot: offset (1, 0) with angle pi/2 becomes (0,
        // 1).
        float x = pivot.position.x + (transform.position.x - pivot.position.x) * Mathf.Cos(angle) - (transform.position.y - pivot.position.y) * Mathf.Sin(angle);
        float y = pivot.position.y + (transform.position.x - pivot.position.x) * Mathf.Sin(angle) + (transform.position.y - pivot.position.y) * Mathf.Cos(angle);
        transform.position = new Vector3(x, y, transform.position.z);

    }
}
