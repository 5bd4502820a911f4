// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer events; plain, only what the game's scripts call.
using System;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>The enabled EventSystem, if the scene has one.</summary>
        public static EventSystem current { get; set; }

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
    }

    public class BaseEventData
    {
        public EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler => (h, d) => h.OnPointerDown(d as PointerEventData);
        public static EventFunction<IPointerUpHandler> pointerUpHandler => (h, d) => h.OnPointerUp(d as PointerEventData);

        /// <summary>Calls f on every active and enabled component of target that implements T; true if any did.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            if (!target || !target.activeInHierarchy) return false;
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour b && (!b || !b.enabled)) continue;
                handled = true;
                try { functor(handler, eventData); }
                catch (Exception e) { Engine.LogException(e); }
            }
            return handled;
        }
    }
}
