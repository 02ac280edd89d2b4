using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// This class controls the movement animation and the orientation of the Player
[RequireComponent(typeof(Rigidbody))]
public class PlayerMovement : MonoBehaviour
{
    public Animator Animator;
    public float TurnSpeed;
    public float MovementSpeed;
    // will introduce a delay untill an animated_idle state is triggered
    public float WaitTillIdleFactor;
    bool coroutineRunning;

    // Update is called once per frame
    void FixedUpdate()
    {
        if (IngameStateManager.Instance.State != IngameStateManager.States.uiOpen && 
            IngameStateManager.Instance.State != IngameStateManager.States.playingAnimation)
        {
            float turnDir = Input.GetAxis("Horizontal");
            float forwardsDir = Input.GetAxis("Vertical");

            // this snippet governs, when idle state is triggered, since player is always on the move via gravity,
            // we need to filter forwards-input
            if (forwardsDir != 0f)
            {
                // Any forward input cancels the pending idle timer and leaves idle.
                coroutineRunning = false;
                Animator.SetBool("Idle", false);
                StopAllCoroutines();
            }
            else if (!coroutineRunning)
            {
                // An idle timer starts only once per pause in input.
                StartCoroutine(WaitForRandomSeconds());
                coroutineRunning = true;
            }

            // This snippet is a must-have, otherwise the threshold in the Blend-Tree (for transitioning from idle to walking) destroys 
            // the intended movement action, since the threshold will be exceeded with just very small velocity
            float walkingFloat;
            // Below a squared speed of 0.5 (about 0.71 units/s) the walk blend is forced to 0.
            if (GetComponent<Rigidbody>().velocity.sqrMagnitude < 0.5f)
            {
                walkingFloat = 0f;
            }
            else if (forwardsDir > 0f)
            {
                walkingFloat = 1f;
            }
            else
            {
                walkingFloat = -1f;
            }
            Animator.SetFloat("Walking", walkingFloat);

            // rotate player left, right by rotating around y-axis
            transform.RotateAround(transform.position, transform.up, turnDir * TurnSpeed);
            // rotate player front, back by translation on z-axis
            GetComponent<Rigidbody>().AddForce(-transform.forward * forwardsDir * MovementSpeed);
        }
    }

    private IEnumerator WaitForRandomSeconds()
    {
        // The wait is random between 0 and WaitTillIdleFactor seconds.
        yield return new WaitForSeconds(Random.value * WaitTillIdleFactor);
        Animator.SetBool("Idle", true);
        coroutineRunning = false;
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
