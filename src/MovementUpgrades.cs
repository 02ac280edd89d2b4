/*
 * Adds upgrade-gated jumping and one timed hover per jump: a press on the ground jumps, a press in
 * the air turns rigidbody gravity off for hoverduration seconds, and touching a "World"-tagged
 * collider resets both.
 */
using UnityEngine;
using System.Collections;

public class MovementUpgrades : MonoBehaviour
{
    public Upgrade jump;
    public Upgrade hover;
    public Upgrade hoverwithtrash;

    public float jumpforce;
    public float hoverduration;

    private bool onGround;
    private bool flying;

    // Start is called before the first frame update
    void Start()
    {
        onGround = true;
        flying = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Jump") && onGround && UpgradeManager.Instance.UnlockedUpgrades.Contains(jump))
        {
            onGround = false;
            transform.GetComponent<Rigidbody>().AddForce(transform.up * jumpforce);
        }
        else if (Input.GetButtonDown("Jump") && !onGround && !flying && UpgradeManager.Instance.UnlockedUpgrades.Contains(hover))
        {
            // Reads the Player on the same object, so carrying an item blocks hovering until
            // hoverwithtrash is unlocked.
            if (GetComponent<Player>().carriedObject == null || UpgradeManager.Instance.UnlockedUpgrades.Contains(hoverwithtrash))
            {
                GetComponent<Rigidbody>().useGravity = false;
                flying = true;
                StartCoroutine("Hovering");
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.transform.CompareTag("World"))
        {
            onGround = true;
            // flying stays true from the hover until this landing, so a second hover in the same
            // jump is refused.
            flying = false;
        }
    }

    public bool isOnGround()
    {
        return onGround;
    }

    IEnumerator Hovering()
    {
        yield return new WaitForSeconds(hoverduration);
        this.GetComponent<Rigidbody>().useGravity = true;
    }
}
