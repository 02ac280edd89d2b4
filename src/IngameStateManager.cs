using UnityEngine;

// This clas is implemented as Singleton and manages the state of the game
public class IngameStateManager : MonoBehaviour
{

    /// <summary>
    /// PlayerMovement blocks input during uiOpen and playingAnimation.
    /// </summary>
    public enum States { noState, uiOpen, interactableOpen, playingAnimation, intro };

    private static IngameStateManager _instance;
    public static IngameStateManager Instance { get { return _instance; } }
    public States State { get; private set; }

    /// <summary>
    /// The first instance wins; any later duplicate destroys its whole GameObject.
    /// </summary>
    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }

    /// <summary>
    /// This setter has no guard, so the last caller decides the state.
    /// </summary>
    public void SetState(States state)
    {
        State = state;
    }
}
