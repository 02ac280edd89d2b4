using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drifts along windDirection and jumps back once it moves far from the origin.
/// </summary>
public class Cloud : MonoBehaviour
{
    public float speed = 10;
    public Vector3 windDirection = new Vector3(10, 0, 6);
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = transform.position + windDirection.normalized * speed * Time.deltaTime;
        if (Mathf.Abs(transform.position.magnitude) > 100){
            // Moving 180 units against the wind puts a cloud that passed radius 100 on the far
            // side, so it drifts through again.
            transform.position = -windDirection.normalized * 180 + transform.position;
        }
    }
}
