using UnityEngine;

// Rotates an object around its forward-axis
public class RotateAnimation : MonoBehaviour
{
    public float speed;

    void FixedUpdate()
    {
        // The speed is in degrees per physics step, not per second.
        transform.RotateAround(transform.position, transform.forward, speed);
    }
}
