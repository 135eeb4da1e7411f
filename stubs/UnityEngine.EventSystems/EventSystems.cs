// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system, pointer events and EventTrigger.
// No raycasting: the start program calls the handlers (OnPointerClick, OnDrag) itself.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// This stub ignores the event system it is given, while Unity's BaseEventData keeps it for
        /// its currentInputModule and selectedObject.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The first enabled EventSystem of the scene, as Unity keeps it.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem e in FindObjectsOfType(typeof(EventSystem)))
                    if (e.enabled) return e;
                return null;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// This only stores the object, unlike Unity, which also sends a deselect event to the old
        /// selection and a select event to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag }

    /// <summary>Runs the callbacks of the entries whose eventID matches the event it receives.</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;

        public List<Entry> triggers { get => m_Delegates ??= new List<Entry>(); set => m_Delegates = value; }

        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id) entry.callback.Invoke(eventData);
        }
    }
}
