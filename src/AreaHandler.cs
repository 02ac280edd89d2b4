/*
 * Drives the level's start and end. On start it flies the animation camera from its placed pose to
 * the player camera, and each frame it switches on the plant of every waste group whose container
 * has no children left. WasteContainer[i] pairs with PlantContainer[i], so the plant list needs at
 * least as many entries. Once all containers are empty and no animation is running, the camera
 * flies back out, the win canvas appears and the title scene loads. Both flights set the shared
 * IngameStateManager state to playingAnimation and back to noState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaHandler : MonoBehaviour
{
    private static AreaHandler _instance;
    public static AreaHandler Instance { get { return _instance; } }

    public List<GameObject> PlantContainer;
    public List<GameObject> WasteContainer;
    public Camera PlayerCam;
    public Camera AnimCam;
    public float AnimDuration;
    public GameObject StartCanvas;
    public GameObject WinCanvas;
    /// <summary>
    /// Set while either camera flight runs and never cleared once the ending has started, so
    /// EndAnimation is started only once.
    /// </summary>
    private bool playingAnim;

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        IngameStateManager.Instance.SetState(IngameStateManager.States.playingAnimation);
        playingAnim = true;
        StartCoroutine(StartAnimation());
    }

    private void Update()
    {
        // Stays true unless some container still holds waste, so with an empty WasteContainer list
        // the level counts as complete at once.
        bool complete = true;
        for (int i = 0; i < WasteContainer.Count; i++)
        {
            if (WasteContainer[i].transform.childCount == 0)
            {
                // The sound plays once, when the group's plant turns on.
                if (!PlantContainer[i].activeSelf)
                {
                    PlayerCam.GetComponent<AudioSource>().Play();
                }
                PlantContainer[i].SetActive(true);
            }
            else
            {
                complete = false;
            }
        }
        // The state check also waits for any other camera flight, such as an UnlockArea unlock, to
        // end first.
        if (complete && !playingAnim && IngameStateManager.Instance.State != IngameStateManager.States.playingAnimation)
        {
            playingAnim = true;
            StartCoroutine(EndAnimation());
        }
    }

    private IEnumerator StartAnimation()
    {
        Vector3 prevAnimCamPos = AnimCam.transform.position;
        Quaternion prevAnimCamRot = AnimCam.transform.rotation;
        StartCanvas.SetActive(true);
        PlayerCam.gameObject.SetActive(false);
        AnimCam.gameObject.SetActive(true);
        float start = Time.time;
        // Vector3.Slerp clamps its factor to 1, so once AnimDuration seconds have passed the
        // camera lands on the target and the loop ends; e.g. with AnimDuration 2, at one second
        // the factor is 0.5 and each 0.1-second step covers half the remaining way.
        while (AnimCam.transform.position != PlayerCam.transform.position)
        {
            AnimCam.transform.rotation = Quaternion.Slerp(AnimCam.transform.rotation, PlayerCam.transform.rotation, (Time.time - start) / AnimDuration);
            AnimCam.transform.position = Vector3.Slerp(AnimCam.transform.position, PlayerCam.transform.position, (Time.time - start) / AnimDuration);
            yield return new WaitForSecondsRealtime(0.1f);
        }
        StartCanvas.SetActive(false);
        AnimCam.gameObject.SetActive(false);
        PlayerCam.gameObject.SetActive(true);
        // The placed pose is restored so that EndAnimation can later use it as its destination.
        AnimCam.transform.position = prevAnimCamPos;
        AnimCam.transform.rotation = prevAnimCamRot;
        IngameStateManager.Instance.SetState(IngameStateManager.States.noState);
        playingAnim = false;
    }

    private IEnumerator EndAnimation()
    {
        Vector3 prevAnimCamPos = AnimCam.transform.position;
        Quaternion prevAnimCamRot = AnimCam.transform.rotation;
        IngameStateManager.Instance.SetState(IngameStateManager.States.playingAnimation);
        AnimCam.transform.position = PlayerCam.transform.position;
        AnimCam.transform.rotation = PlayerCam.transform.rotation;
        PlayerCam.gameObject.SetActive(false);
        AnimCam.gameObject.SetActive(true);
        float start = Time.time;
        while (AnimCam.transform.position != prevAnimCamPos)
        {
            AnimCam.transform.rotation = Quaternion.Slerp(AnimCam.transform.rotation, prevAnimCamRot, (Time.time - start) / AnimDuration);
            AnimCam.transform.position = Vector3.Slerp(AnimCam.transform.position, prevAnimCamPos, (Time.time - start) / AnimDuration);
            // The win canvas appears once a tenth of AnimDuration has passed, e.g. after 0.3
            // seconds when AnimDuration is 3.
            if (!WinCanvas.activeSelf && (Time.time - start) / AnimDuration > 0.1f) 
            {
                WinCanvas.SetActive(true);
            }
            yield return new WaitForSecondsRealtime(0.1f);
        }
        IngameStateManager.Instance.SetState(IngameStateManager.States.noState);
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("TitleScreen");
    }
    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
