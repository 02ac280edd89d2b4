/*
 * Title menu handlers: start loads the "Final" scene, quit exits the application, and credits
 * swaps the leaf canvas for the credits canvas, which creditsTimer swaps back after five scaled
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public Canvas creditsCanvas;
    public Canvas blaetterCanvas;

    // Start is called before the first frame update
    void Start()
    {
        blaetterCanvas.gameObject.SetActive(true);
        creditsCanvas.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void quit() {
        Application.Quit();
    }

    public void credits() {
        blaetterCanvas.gameObject.SetActive(false);
        creditsCanvas.gameObject.SetActive(true);

        // Each call starts its own timer, so pressing credits again does not extend the first five
        // seconds.
        StartCoroutine("creditsTimer");
    }

    public void start() {
        SceneManager.LoadScene("Final");
    }
    IEnumerator creditsTimer() {
        yield return new WaitForSeconds(5);
        blaetterCanvas.gameObject.SetActive(true);
        creditsCanvas.gameObject.SetActive(false);
    }
}
