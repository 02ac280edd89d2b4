/*
 * An obstacle that the player can remove once it holds enough metal and/or a given upgrade.
 * Entering its trigger opens a menu and sets the shared state to interactableOpen; Interact pays
 * the cost, switches to the animation camera and plays the unlock clip, whose end event arrives
 * through AnimationEventHandler as UnlockFinished. The camera then flies back to the player's
 * camera, normal play resumes and the obstacle destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/*
    This Class is used for obstacles which can be unlocked with resources and/or upgrades 
 */
[RequireComponent(typeof(BoxCollider))]
public class UnlockArea : Interactable
{
    [SerializeField] private Player player;
    [SerializeField] private bool resourceUnlock;
    [SerializeField] private bool upgradeUnlock;

    [SerializeField] private int resourceAmount;
    [SerializeField] private Upgrade upgrade;

    [SerializeField] private GameObject interactMenu;
    [SerializeField] private Animator animator;
    [SerializeField] private Camera animCam;
    [SerializeField] private float camAnimTime;
    /// <summary>
    /// Records that this area set interactableOpen, so only the area that opened its menu resets
    /// the state to noState.
    /// </summary>
    bool changedState;

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    // UI is shown when player enters the unlock-area
    private void OnTriggerEnter(Collider other)
    {
        // The menu opens for the player only, when no other interactable is open and the
        // requirements are met.
        if (other.CompareTag("Player") && IngameStateManager.Instance.State != IngameStateManager.States.interactableOpen && CheckUnlock())
        {
            IngameStateManager.Instance.SetState(IngameStateManager.States.interactableOpen);
            changedState = true;
            interactMenu.transform.LookAt(other.transform);
            // After LookAt the menu's forward points at the player; this turn removes its pitch
            // and half-turns it so its readable side faces the player.
            interactMenu.transform.Rotate(new Vector3(-interactMenu.transform.rotation.eulerAngles.x, -180, 0));
            interactMenu.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            DisableMenu();
        }
    }

    private void DisableMenu()
    {
        interactMenu.SetActive(false);
        if (changedState)
        {
            IngameStateManager.Instance.SetState(IngameStateManager.States.noState);
            changedState = false;
        }
    }

    // Checks if player has the correct resourceAmount and/or upgrade to pass obstacle
    public bool CheckUnlock()
    {
        // With neither flag set the obstacle always counts as unlockable; e.g. a resourceAmount of
        // 5 with 4 metal returns false.
        if (resourceUnlock && player.MetalInventory < resourceAmount)
        {
            return false;
        }
        if (upgradeUnlock && !UpgradeManager.Instance.UnlockedUpgrades.Contains(upgrade))
        {
            return false;
        }
        return true;
    }

    // Starts unlock animation
    public override void Interact()
    {
        DisableMenu();
        if (resourceUnlock)
        {
            player.MetalInventory -= resourceAmount;
        }
        // The player's second child is taken as its main camera here and in CameraAnimation.
        player.transform.GetChild(1).gameObject.SetActive(false); // disable Main Camera
        animCam.gameObject.SetActive(true);
        if (animator != null)
        {
            animator.SetBool("Unlock", true);
        }
        else // just for debugging purposes (no Unlock-Animation is specified)
        {
            UnlockFinished();
        }
    }

    // gets called by AnimationEventHandler
    public void UnlockFinished()
    {
        if (animator != null)
        {
            // The sound plays only when an animator exists, that is after a real unlock clip.
            GetComponent<AudioSource>().Play();
        }
        StartCoroutine(CameraAnimation());
    }

    private IEnumerator CameraAnimation()
    {
        // playingAnimation stops PlayerMovement from reading input during the flight.
        IngameStateManager.Instance.SetState(IngameStateManager.States.playingAnimation);
        float start = Time.time;
        // Vector3.Slerp clamps its factor, so after camAnimTime seconds the camera reaches the
        // player's camera and the loop ends.
        while (animCam.transform.position != player.transform.GetChild(1).position)
        {
            animCam.transform.rotation = Quaternion.Slerp(animCam.transform.rotation, player.transform.GetChild(1).rotation, (Time.time - start) / camAnimTime);
            animCam.transform.position = Vector3.Slerp(animCam.transform.position, player.transform.GetChild(1).position, (Time.time - start) / camAnimTime);
            yield return new WaitForSecondsRealtime(0.01f);
        }
        animCam.gameObject.SetActive(false);
        player.transform.GetChild(1).gameObject.SetActive(true);
        IngameStateManager.Instance.SetState(IngameStateManager.States.noState);
        // Removes the obstacle together with its collider once the camera is back with the player.
        Destroy(gameObject);
    }
}
