using UnityEngine;

public class waterAnim : MonoBehaviour
{
    public float speed;
    public float offset;

    private float state = 0;
    // Start is called before the first frame update
    void Start()
    {
        state = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per second.
        state += speed * Time.deltaTime;
        if (state >= 360) state = 0;
        // state is in degrees, wrapping at 360; Sin and Cos take radians.
        float x = Mathf.Sin(state * Mathf.Deg2Rad);
        float y = Mathf.Cos(state * Mathf.Deg2Rad);
        transform.position = new Vector3(x * offset, transform.position.y, y * offset);
    }
}
