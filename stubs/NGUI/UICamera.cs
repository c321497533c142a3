// Stand-in for NGUI's UICamera and UIEventTrigger. The camera delivers a press, a release and a click to an object's
// triggers, from the mouse (a ray onto the colliders under it, the highest widget depth first) or from the host's Click.
// Only objects whose layer is in eventReceiverMask receive them, so an open popup blocks the page beneath it.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onDragOut = new List<EventDelegate>();
}

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> Cameras = new List<UICamera>();

    public LayerMask eventReceiverMask = -1;

    GameObject _pressed;
    bool _draggedOut;
    Vector3 _last;

    public Camera camera
    {
        get { return GetComponent<Camera>(); }
    }

    void OnEnable()
    {
        Cameras.Add(this);
    }

    void OnDisable()
    {
        Cameras.Remove(this);
    }

    // The host's click on one object: press, release and click, if the object receives events now.
    public static bool Click(GameObject target)
    {
        if (Cameras.Count == 0 || !Cameras[0].Receives(target))
            return false;
        Notify(target, t => t.onPress);
        Notify(target, t => t.onRelease);
        Notify(target, t => t.onClick);
        return true;
    }

    bool Receives(GameObject go)
    {
        return go != null && go.activeInHierarchy && (eventReceiverMask.value & (1 << go.layer)) != 0;
    }

    /// <summary>
    /// Events reach an object here only through its enabled UIEventTrigger lists, while NGUI sends
    /// OnPress, OnClick and similar messages to every script on the object.
    /// </summary>
    static void Notify(GameObject target, System.Func<UIEventTrigger, List<EventDelegate>> list)
    {
        foreach (var component in target.components.ToArray())
        {
            var trigger = component as UIEventTrigger;
            if (trigger != null && trigger.enabled)
                EventDelegate.Execute(list(trigger));
        }
    }

    void Update()
    {
        Camera cam = camera;
        if (cam == null)
            return;
        Vector3 world = cam.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            _pressed = Raycast(world);
            _draggedOut = false;
            _last = world;
            if (_pressed != null)
                Notify(_pressed, t => t.onPress);
        }
        else if (Input.GetMouseButton(0) && _pressed != null)
        {
            var drag = _pressed.GetComponent<UIDragScrollView>();
            UIScrollView view = drag == null ? null : FindUp<UIScrollView>(_pressed.transform);
            if (view != null)
                view.Drag(world - _last);
            else if (!_draggedOut && Raycast(world) != _pressed)
            {
                _draggedOut = true;
                Notify(_pressed, t => t.onDragOut);
            }
            _last = world;
        }
        if (Input.GetMouseButtonUp(0) && _pressed != null)
        {
            GameObject pressed = _pressed;
            _pressed = null;
            Notify(pressed, t => t.onRelease);
            if (Raycast(world) == pressed)
                Notify(pressed, t => t.onClick);
        }
    }

    GameObject Raycast(Vector3 world)
    {
        GameObject best = null;
        int bestDepth = int.MinValue;
        foreach (var go in Engine.objects.ToArray())
        {
            var box = go.GetComponent<BoxCollider>();
            var widget = go.GetComponent<UIWidget>();
            // Hits come from testing each widget's box against the point, not from a physics
            // raycast as in NGUI.
            if (box == null || widget == null || !Receives(go) || !widget.Contains(world, box.size))
                continue;
            UIPanel panel = FindUp<UIPanel>(go.transform);
            int depth = (panel == null ? 0 : panel.depth) * 1000 + widget.depth;
            if (depth >= bestDepth)
            {
                best = go;
                bestDepth = depth;
            }
        }
        return best;
    }

    static T FindUp<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }
}
