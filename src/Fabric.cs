using UnityEngine;

/*  
 *  This class uses a BoxCollider trigger and detects 
 *  if the trash item crossed the threshold.
 *  If trash item crossed the threshold, it will be destroyed
 */
[RequireComponent(typeof(BoxCollider))]
public class Fabric : MonoBehaviour
{

    public Animator Animator;
    public Player player;

    /// <summary>
    /// Any trash that enters counts as a delivery, but DeliverWaste gives metal only for the object
    /// the player is carrying.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Trash"))
        {
            // The item is removed first so the player does not keep a reference to waste that is
            // about to be destroyed.
            player.trashList.Remove(other.gameObject);
            player.DeliverWaste();
            Animator.SetBool("Stomp", true);
            GetComponent<AudioSource>().Play();
        }
    }
}
