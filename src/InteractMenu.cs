using UnityEngine;

// this script enables a button input to trigger Interact() on an interactable
public class InteractMenu : MonoBehaviour
{
    [SerializeField] private Interactable interactable;

    /// <summary>
    /// Interact is sent to the assigned interactable whether or not it is in range.
    /// </summary>
    public void Update()
    {
        if (Input.GetButtonDown("Interact"))
        {
            interactable.Interact();
        }
    }
}
