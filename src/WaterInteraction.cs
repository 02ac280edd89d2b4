using UnityEngine;

public class WaterInteraction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter (Collision other) {
        if (other.transform.CompareTag("Water")) {
            // Falling into water sends the player to the start point.
            transform.position = new Vector3(0f, .186f, 0f);
            if (GetComponent<Player>().carriedObject != null) {
                // Gravity is turned back on so the returned waste falls, and the link is cleared
                // so it is no longer carried.
                GetComponent<Player>().carriedObject.GetComponent<Waste>().resetPosition();
                GetComponent<Player>().carriedObject.GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Player>().carriedObject = null;    
            }
        }
    }
}
