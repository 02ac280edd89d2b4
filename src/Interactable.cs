using UnityEngine;

// This class is the blueprint for all interactable objects, the Interact() method can be overriden
// for specific interactions 
public class Interactable : MonoBehaviour
{
    /// <summary>
    /// Does nothing by default; subclasses such as UnlockArea override it.
    /// </summary>
    public virtual void Interact() {}
}
