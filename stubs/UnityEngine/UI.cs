// Stand-in for Unity's UI components (Button, Text, Image) as this game's scripts use them. A
// button is clicked by the host through onClick.Invoke. It is not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    call();
            }
        }
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount = 1f;
    }
}

// The scripts name these namespaces in using directives; nothing is called from them.
namespace UnityEngine.EventSystems { }
namespace UnityEngine.SceneManagement { }
