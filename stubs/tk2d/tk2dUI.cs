// Stand-in for the tk2d (2D Toolkit) UI: items that take presses, the manager that hands the
// screen's touches to the item under the finger (found by its collider's box on the UI camera),
// and the scroll view. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public struct tk2dUITouch
{
    public TouchPhase phase;
    public int fingerId;
    public Vector2 position;
    public float deltaTime;

    public tk2dUITouch(TouchPhase phase, int fingerId, Vector2 position, float deltaTime)
    {
        this.phase = phase;
        this.fingerId = fingerId;
        this.position = position;
        this.deltaTime = deltaTime;
    }

    public tk2dUITouch(Touch touch) : this(touch.phase, touch.fingerId, touch.position, Time.deltaTime)
    {
    }
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;

    bool isPressed;
    tk2dUITouch touch;

    public tk2dUITouch Touch => touch;

    /// <summary>A finger comes down on the item: OnDown. A disabled item or object takes nothing.</summary>
    public virtual bool Press(tk2dUITouch touch)
    {
        if (!isActiveAndEnabled)
            return false;
        this.touch = touch;
        isPressed = true;
        OnDown?.Invoke();
        return true;
    }

    public virtual void UpdateTouch(tk2dUITouch touch)
    {
        this.touch = touch;
    }

    /// <summary>The finger leaves the screen: OnUp, then OnClick (still over the item).</summary>
    public virtual void Release()
    {
        if (!isPressed)
            return;
        isPressed = false;
        OnUp?.Invoke();
        if (isActiveAndEnabled)
            OnClick?.Invoke();
    }

    /// <summary>The touch is taken away (the item went off or input was turned off): OnUp only.</summary>
    public virtual void Exit()
    {
        if (!isPressed)
            return;
        isPressed = false;
        OnUp?.Invoke();
    }
}

public class tk2dUIManager : MonoBehaviour
{
    static tk2dUIManager instance;

    [SerializeField] Camera uiCamera;
    bool inputEnabled = true;
    readonly Dictionary<int, tk2dUIItem> pressed = new Dictionary<int, tk2dUIItem>();

    public static tk2dUIManager Instance => instance != null ? instance : (instance = FindObjectOfType<tk2dUIManager>());

    public Camera UICamera
    {
        get { return uiCamera; }
        set { uiCamera = value; }
    }

    /// <summary>While false, no press is taken, and items already pressed lose their touch.</summary>
    public bool InputEnabled
    {
        get { return inputEnabled; }
        set
        {
            inputEnabled = value;
            if (!value)
            {
                foreach (var item in pressed.Values.ToArray())
                    if (item != null)
                        item.Exit();
                pressed.Clear();
            }
        }
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void Update()
    {
        foreach (var touch in Input.touches)
        {
            var uiTouch = new tk2dUITouch(touch);
            pressed.TryGetValue(touch.fingerId, out var item);
            if (touch.phase == TouchPhase.Began)
            {
                var hit = ItemAt(touch.position);
                if (hit != null)
                    PressItem(hit, uiTouch);
                continue;
            }
            if (item == null)
                continue;
            item.UpdateTouch(uiTouch);
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                pressed.Remove(touch.fingerId);
                item.Release();
            }
        }
    }

    /// <summary>
    /// What the finger is on: the front collider (smallest z, then last drawn) under the UI camera that
    /// holds the point, and that collider's item; a collider with no item (a popup's back) takes the
    /// touch for nothing.
    /// </summary>
    tk2dUIItem ItemAt(Vector2 screenPoint)
    {
        var camera = uiCamera != null && uiCamera.isActiveAndEnabled ? uiCamera : null;
        var world = camera != null ? camera.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
        var front = FindObjectsOfType<BoxCollider>().Where(box => box.enabled && Holds(box, world)).Select(box => box.gameObject)
            .Concat(FindObjectsOfType<BoxCollider2D>().Where(box => box.enabled && box.OverlapPoint(world)).Select(box => box.gameObject))
            .Where(go => camera == null || go.transform.IsChildOf(camera.transform))
            .Select((go, order) => (go, order))
            .OrderBy(x => x.go.transform.position.z).ThenByDescending(x => x.order)
            .Select(x => x.go)
            .FirstOrDefault();
        var item = front != null ? front.GetComponent<tk2dUIItem>() : null;
        return item != null && item.isActiveAndEnabled ? item : null;
    }

    static bool Holds(BoxCollider box, Vector3 world)
    {
        var center = box.transform.TransformPoint(box.center);
        var scale = box.transform.lossyScale;
        return Mathf.Abs(world.x - center.x) <= Mathf.Abs(box.size.x * scale.x) / 2f
            && Mathf.Abs(world.y - center.y) <= Mathf.Abs(box.size.y * scale.y) / 2f;
    }

    /// <summary>
    /// Stand-in: a finger comes down on this item, as a touch that hit it would (the start's `click`).
    /// False when input is off or the item takes nothing.
    /// </summary>
    public bool PressItem(tk2dUIItem item, tk2dUITouch touch)
    {
        if (!inputEnabled || item == null || !item.Press(touch))
            return false;
        pressed[touch.fingerId] = item;
        return true;
    }

    /// <summary>Stand-in: the finger that pressed the item leaves the screen.</summary>
    public void ReleaseItem(tk2dUIItem item)
    {
        foreach (var pair in pressed.Where(p => p.Value == item).ToArray())
        {
            pressed.Remove(pair.Key);
            item.Release();
        }
    }
}

public class tk2dUIScrollView : MonoBehaviour
{
    [SerializeField] float length;

    public float contentLength
    {
        get { return length; }
        set { length = value; }
    }
}
