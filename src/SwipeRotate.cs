/*
 * Rotates an assigned transform around its own Y axis while the pointer drags over this object,
 * using an EventTrigger drag entry added in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeRotate : MonoBehaviour {

    Transform target;

    public EventTrigger trigger;

	// Use this for initialization
	void Start () {

        // Overwrites any inspector value with the EventTrigger on this GameObject.
        trigger = GetComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Drag;
        entry.callback.AddListener(OnPointerDrag);
        trigger.triggers.Add(entry);
    }
	
    void OnPointerDrag(BaseEventData eData)
    {
        PointerEventData data = (PointerEventData)eData;
        Drag(data.position, data.delta);
    }

    void Drag(Vector2 pos, Vector2 delta)
    {
        // Horizontal drag maps one pixel to one degree, negated: dragging 10 pixels right turns
        // the target by -10 degrees. SetTransformForRotate must run first.
        target.Rotate(0, delta.x * -1, 0);
    }

    public void SetTransformForRotate(Transform tr)
    {
        target = tr;
    }

    public void ResetCubeRotation()
    {
        target.localRotation = Quaternion.identity;
    }
}
