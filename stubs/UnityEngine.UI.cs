// Stand-in for Unity's UI library (UnityEngine.UI), which no registry serves: only the members that
// src/ and host/ call. Drawing is left out; host/ taps buttons and prints texts.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
