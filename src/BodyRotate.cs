/*
 * Sways the object around its local Y axis: Start records the starting yaw, and each frame Update
 * sets the yaw to that origin plus a sine offset.
 */
using UnityEngine;

[System.Serializable]
public class BodyRotate : MonoBehaviour
{
    public float amplitude;
    public float speed;
    private float index;
    private float origin;
    public BodyRotate() { amplitude = 0.04f; speed = 2; }
    public virtual void Start() { origin = transform.localEulerAngles.y; }
    public virtual void Update()
    {
        index += Time.deltaTime;
        Vector3 angles = transform.localEulerAngles;
        // With the defaults, sin(index * 2) repeats every pi seconds (about 3.14 s), and the yaw
        // moves at most 0.04 degrees either side of origin.
        angles.y = origin + amplitude * Mathf.Sin(index * speed);
        transform.localEulerAngles = angles;
    }
}
