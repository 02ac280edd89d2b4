// A stand-in for the Unity engine: the UI text and button that the scripts use.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(0, 0, 0);
    }

    public class Button : Component
    {
        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        // A click from the host; like Unity's UI it does nothing on a button that can't be clicked.
        public void Click()
        {
            if (interactable && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }

        public class ButtonClickedEvent
        {
            private Action listeners = delegate { };

            public void AddListener(Action call) { listeners += call; }
            public void Invoke() { listeners(); }
        }
    }
}
