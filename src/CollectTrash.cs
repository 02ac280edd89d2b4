/*
 * Lets its object pick up, carry and drop "Trash"-tagged objects with the space key, and pull
 * light ones closer with the return key once the magnet upgrade is owned. Trigger enter and exit
 * keep trashList filled with the trash inside this object's trigger, and Update reads that list
 * for both grabbing and the magnet. A carried item is made kinematic and collision-free and is
 * moved to a fixed offset every frame.
 */
using UnityEngine;

public class CollectTrash : MonoBehaviour
{
    /// <summary>
    /// Degrees on each side of transform.forward, so 45 gives a 90-degree grab cone.
    /// </summary>
    public int halfGrabAngle = 45;

    public float carriedObjectHeight;
    public float carriedObjectForward = 1f;

    public float magnetDistance = 1.4f;
    public float magnetForce = 1f;

    public Upgrade magnet;
    public Upgrade lifting1;
    public Upgrade lifting2;

    public GameObject carriedObject;
    private System.Collections.Generic.List<GameObject> trashList = new System.Collections.Generic.List<GameObject>();

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("space"))
        {
            if (carriedObject == null)
            {
                foreach (GameObject currentTrash in trashList)
                {
                    var toTrash = currentTrash.transform.position - transform.position;
                    if (Mathf.Abs(Vector3.Angle(transform.forward, toTrash)) < halfGrabAngle)
                    {
                        // Weight 1 is always liftable, 2 needs lifting1 and 3 needs lifting2; any
                        // other weight is never picked up.
                        if (currentTrash.GetComponent<Waste>().Weight == 1 || 
                            (currentTrash.GetComponent<Waste>().Weight == 2 && UpgradeManager.Instance.UnlockedUpgrades.Contains(lifting1))
                            || (currentTrash.GetComponent<Waste>().Weight == 3 && UpgradeManager.Instance.UnlockedUpgrades.Contains(lifting2)))
                        {
                            carriedObject = currentTrash;
                        }
                        if (carriedObject != null)
                        {
                            // Without physics and collisions the item follows the position set at
                            // the end of Update instead of being pushed around.
                            carriedObject.GetComponent<Rigidbody>().detectCollisions = false;
                            carriedObject.GetComponent<Rigidbody>().isKinematic = true;
                            // The first liftable item inside the cone is taken; a too-heavy one
                            // lets the next be tried.
                            return;
                        }
                    }
                }
            }
            else
            {
                // Dropping hands the item back to physics, so it falls from where it was carried.
                carriedObject.GetComponent<Rigidbody>().detectCollisions = true;
                carriedObject.GetComponent<Rigidbody>().isKinematic = false;
                carriedObject = null;
            }

        }
        if (Input.GetKey("return") && UpgradeManager.Instance.UnlockedUpgrades.Contains(magnet))
        {
            foreach (GameObject currentTrash in trashList)
            {
                if (currentTrash.GetComponent<Waste>().Weight == 1 && Vector3.Distance(currentTrash.transform.position, transform.position) < magnetDistance)
                {
                    // The pull is applied every frame the key is held, with magnetForce toward
                    // this object's position.
                    currentTrash.GetComponent<Rigidbody>().AddForce((transform.position - currentTrash.transform.position).normalized * magnetForce);
                }
            }
        }
        if (carriedObject != null)
        {
            carriedObject.transform.position = transform.position + transform.forward * carriedObjectForward + transform.up * carriedObjectHeight;
        }
    }

    private void OnDisable() // To clear memory
    {
        trashList.Clear();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Trash")
        {
            trashList.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Trash")
        {
            trashList.Remove(other.gameObject);
        }
    }
}
