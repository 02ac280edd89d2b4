using UnityEngine;

/// <summary>
/// A piece of waste: how heavy it is to lift, the metal it gives when delivered, and its grab prompt.
/// </summary>
public class Waste : MonoBehaviour
{
    // 1 can always be lifted, 2 needs lifting1 and 3 needs lifting2.
    public int Weight = 1;
    public int MetalGain;

    private Vector3 startPosition;

    private void Awake()
    {
        // Where it lay when the level started.
        startPosition = transform.position;
    }

    // The grab prompt is the object at child 0.
    public void ShowMenu()
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }

    public void DisableMenu()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void resetPosition()
    {
        transform.position = startPosition;
    }
}
