using UnityEngine;

public class PlantGrow : MonoBehaviour
{
    public float scaleChange = 0.6f;
    private float scale;

    private float maxScale = 10;
    // Start is called before the first frame update
    void Start()
    {
        // The scale set in the editor becomes the target size, and growth starts from zero.
        maxScale = transform.localScale.x;
        transform.localScale = new Vector3(0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Growth assumes a uniform scale and uses the x value for all axes; the final frame snaps
        // to the exact target.
        if (scale < maxScale)
        {
            transform.localScale += new Vector3(scaleChange, scaleChange, scaleChange) * Time.deltaTime;
            // For example, growing to a scale of 3 at 0.6 per second takes 5 seconds.
            scale += scaleChange * Time.deltaTime;
        }
        else
        {
            transform.localScale = new Vector3(maxScale, maxScale, maxScale);
        }
    }
}
