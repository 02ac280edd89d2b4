/*
 * Animation events call these methods when a clip ends: four of them clear the Idle, Grab, Deposit
 * or Stomp flag on the assigned animator, and UnlockFinished passes the unlock clip's end to the
 * assigned UnlockArea.
 */
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private UnlockArea obstacle;
    
    public void IdleFinished()
    {
        animator.SetBool("Idle", false);
    }

    public void GrabFinished()
    {
        animator.SetBool("Grab", false);
    }

    public void DepositFinished()
    {
        animator.SetBool("Deposit", false);
    }

    public void StompFinished()
    {
        animator.SetBool("Stomp", false);
    }

    public void UnlockFinished()
    {
        obstacle.UnlockFinished();
    }
}
