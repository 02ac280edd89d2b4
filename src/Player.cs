/*
 * Runs the player's trash handling each frame. From the trash inside its trigger it picks the
 * nearest item that lies in the grab cone and that current upgrades allow lifting, shows that
 * item's menu and hides the menus of items outside the cone. Pressing e takes or drops that item,
 * m pulls light items and pushes them on release, t teleports, and a carried item is kept at a
 * fixed offset. DeliverWaste, called when trash reaches a Fabric trigger, turns the carried item
 * into metal shown in ResourceText.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    [SerializeField] private int metalInventory;
    [SerializeField] private Text ResourceText;
    [SerializeField] private Animator animator;

    public int halfGrabAngle = 45;

    public float carriedObjectHeight;
    public float carriedObjectForward = 1f;

    public float magnetDistance = 1.4f;
    public float magnetForce = 1f;

    public Upgrade magnet;
    public Upgrade lifting1;
    public Upgrade lifting2;
    public Upgrade teleport;

    public GameObject carriedObject;
    public List<GameObject> trashList = new List<GameObject>();

    public int MetalInventory
    {
        get { return metalInventory; }
        // The label is updated on every assignment, so += and -= from other classes keep the text
        // in step; e.g. 3 plus a MetalGain of 2 stores 5 and shows "5".
        set { ResourceText.text = value.ToString(); metalInventory = value; }
    }

    /*  
     *  This method tries to destroys the trash item of a player.
     *  Return true if the try is a success, returns false if 
     *  something went wrong
     */
    public bool DeliverWaste()
    {
        if (carriedObject != null)
        {
            // Fabric calls this whenever any trash enters it, so with nothing carried no metal is
            // added and Deposit is not set.
            MetalInventory += carriedObject.GetComponent<Waste>().MetalGain;
            Destroy(carriedObject);
            animator.SetBool("Deposit", true);
            return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        GameObject closestWaste = null;
        // The smallest squared distance so far, so the nearest item that can be lifted wins.
        float closestWasteSqrDistance = Mathf.Infinity;
        // A copy is enumerated so that destroyed entries, which Unity compares equal to null, can
        // be removed from the list during the loop.
        foreach (GameObject trash in trashList.ToArray())
        {
            if (trash == null)
            {
                trashList.Remove(trash);
                continue;
            }
            var toTrash = trash.transform.position - transform.position;
            // The cone is centred on -transform.forward, the direction PlayerMovement pushes the
            // player for forward input.
            if (Mathf.Abs(Vector3.Angle(-transform.forward, toTrash)) < halfGrabAngle)
            {
                if ((trash.GetComponent<Waste>().Weight == 1 || (trash.GetComponent<Waste>().Weight == 2 && UpgradeManager.Instance.UnlockedUpgrades.Contains(lifting1))
                   || (trash.GetComponent<Waste>().Weight == 3 && UpgradeManager.Instance.UnlockedUpgrades.Contains(lifting2))) &&
                   (trash.transform.position - transform.position).sqrMagnitude < closestWasteSqrDistance)
                {
                    closestWaste = trash;
                    closestWasteSqrDistance = (trash.transform.position - transform.position).sqrMagnitude;
                }
            }
            else if (carriedObject != trash) // trash outside the grab angle, hide its menu unless it is carried
            {
                trash.GetComponent<Waste>().DisableMenu();
            }
        }
        if (closestWaste != null)
        {
            // orient canvas to face player
            closestWaste.GetComponent<Waste>().ShowMenu();
            // The menu canvas is read as the first child of the item's first child; only its yaw
            // toward the player is kept, with a fixed 180-degree roll.
            closestWaste.transform.GetChild(0).GetChild(0).LookAt(transform);
            closestWaste.transform.GetChild(0).GetChild(0).rotation =
                Quaternion.Euler(0, closestWaste.transform.GetChild(0).GetChild(0).rotation.eulerAngles.y, 180);
        }

        if (Input.GetKeyDown("e"))
        {
            if (carriedObject == null)
            {
                carriedObject = closestWaste;
                // gravity has to be disabled or else pick-up animation will fail
                if (carriedObject != null)
                {
                    carriedObject.GetComponent<Rigidbody>().useGravity = false;
                    carriedObject.GetComponent<Waste>().DisableMenu();
                }
                // Grab is set only when an item was taken; AnimationEventHandler.GrabFinished
                // clears it when the clip ends.
                animator.SetBool("Grab", carriedObject != null);
            }
            else
            {
                carriedObject.GetComponent<Rigidbody>().useGravity = true;
                carriedObject = null;
            }
        }
        if (Input.GetKey("m") && UpgradeManager.Instance.UnlockedUpgrades.Contains(magnet))
        {
            foreach (GameObject currentTrash in trashList)
            {
                if (currentTrash.GetComponent<Waste>().Weight == 1 && Vector3.Distance(currentTrash.transform.position, transform.position) < magnetDistance)
                {
                    currentTrash.GetComponent<Rigidbody>().AddForce((transform.position - currentTrash.transform.position).normalized * magnetForce);
                }
            }
        }
        if (Input.GetKeyUp("m") && UpgradeManager.Instance.UnlockedUpgrades.Contains(magnet))
        {
            foreach (GameObject currentTrash in trashList)
            {
                // On release, weight-1 items within 1.1 times magnetDistance, e.g. 1.54 with the
                // default 1.4, get a push along world z.
                if (currentTrash.GetComponent<Waste>().Weight == 1 && Vector3.Distance(currentTrash.transform.position, transform.position) < magnetDistance * 1.1)
                {
                    currentTrash.GetComponent<Rigidbody>().AddForce(new Vector3(0, 0, 100));
                }
            }
        }
        if (Input.GetKey("t") && UpgradeManager.Instance.UnlockedUpgrades.Contains(teleport))
        {
            // The position is reset every frame the key is held.
            transform.position = new Vector3(0, 0.186f, 0);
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
