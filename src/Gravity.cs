using UnityEngine;

// creates an pulling force towards the center of the planet
public class Gravity : MonoBehaviour
{
    public float GravityFactor = 1f;

    private Vector3 gravityDir;
    private bool attract;

    // Start is called before the first frame update
    void Start()
    {
        attract = true;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Gravity points at the world origin, so the planet is assumed to be centred there.
        gravityDir = -transform.position.normalized;
        // The following transformation makes the char permanentley upright
        transform.rotation = Quaternion.FromToRotation(transform.up, -gravityDir) * transform.rotation;
        if (attract)
        {
            // The force is applied even when the Rigidbody's own gravity is on.
            GetComponent<Rigidbody>().AddForce(gravityDir * GravityFactor);
        }
    }

    /* used by animation event */
    public void deactivateGravity()
    {
        attract = false;
    }

    /* used by animation event */
    public void activateGravity()
    {
        attract = true;
    }
}
