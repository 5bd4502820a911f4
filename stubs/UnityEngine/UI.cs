// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events): UI components and UnityEvent; plain, only what the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        /// <summary>For Instantiate: a listener on an object inside the copied hierarchy calls the copy, as Unity's
        /// serialized listeners do.</summary>
        internal UnityEvent Remapped(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction call in listeners)
                copy.listeners.Add(call.Target is Object o && map.TryGetValue(o, out Object target)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method) : call);
            return copy;
        }
        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>Calls every listener; an exception in one is logged and the rest still run.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try { call(); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }

        public float preferredWidth => sprite ? sprite.rect.width : 0f;
        public float preferredHeight => sprite ? sprite.rect.height : 0f;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour { }
}
