/*
 * Calls DeliverWaste on a Player-tagged collider that enters this trigger.
 */
using UnityEngine;

public class WasteMachine : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")){
            other.GetComponent<Player>().DeliverWaste();
        }
    }
}
