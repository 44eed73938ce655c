// Stand-in for EasyTouch (touch gestures from Input touches), written for this project from the game's calls; not EasyTouch's source.
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    public int fingerIndex, touchCount;
    public Vector2 position;
    internal Vector2 deltaPosition;
    public float deltaPinch;

    public bool IsInRect(Rect rect, bool guiRect = false)
    {
        if (guiRect) rect = new Rect(rect.x, Screen.height - rect.y - rect.height, rect.width, rect.height);
        return rect.Contains(position);
    }
}

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchHandler(Gesture gesture);
    public static event TouchHandler On_TouchStart, On_TouchDown, On_TouchUp, On_SwipeStart, On_Swipe, On_SwipeEnd, On_PinchIn, On_PinchOut;

    public bool enable = true, enabledNGuiMode;
    public List<Camera> nGUICameras = new List<Camera>();
    public LayerMask nGUILayers;

    class Finger { public bool reserved, swiping; }
    static readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();
    static readonly List<Rect> reservedAreas = new List<Rect>();
    static EasyTouch current;

    static EasyTouch()
    {
        Engine.LateFrame += Process;
        Engine.OnReset += () =>
        {
            fingers.Clear(); reservedAreas.Clear();
            On_TouchStart = On_TouchDown = On_TouchUp = On_SwipeStart = On_Swipe = On_SwipeEnd = On_PinchIn = On_PinchOut = null;
        };
    }

    public static EasyTouch instance { get { if (current == null) current = new GameObject("EasyTouch").AddComponent<EasyTouch>(); return current; } }

    void Awake() { current = this; }
    void OnDestroy() { if (current == this) { current = null; reservedAreas.Clear(); } }

    public static int GetTouchCount() { return Input.touchCount; }
    public static void AddReservedArea(Rect rect) { reservedAreas.Add(rect); }
    public static void RemoveReservedArea(Rect rect) { reservedAreas.Remove(rect); }

    static void Send(TouchHandler handler, Gesture g) { if (handler != null) Engine.Guard(() => handler(g)); }

    static void Process()
    {
        if (current != null && !current.enable) { fingers.Clear(); return; }
        // Only Input touches are read, so the mouse makes no gestures here; EasyTouch can simulate
        // a finger with the mouse.
        int n = Input.touchCount;
        var free = new List<Gesture>();
        Gesture swipe = null;
        Finger swiper = null;
        for (int i = 0; i < n; i++)
        {
            var t = Input.GetTouch(i);
            var g = new Gesture { fingerIndex = t.fingerId, touchCount = n, position = t.position, deltaPosition = t.deltaPosition };
            Finger f;
            if (t.phase == TouchPhase.Began || !fingers.TryGetValue(t.fingerId, out f))
            {
                var gui = new Vector2(t.position.x, Screen.height - t.position.y);
                fingers[t.fingerId] = new Finger { reserved = reservedAreas.Exists(r => r.Contains(gui)) };
                Send(On_TouchStart, g);
                continue;
            }
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                fingers.Remove(t.fingerId);
                Send(On_TouchUp, g);
                if (f.swiping) Send(On_SwipeEnd, g);
                continue;
            }
            Send(On_TouchDown, g);
            if (f.reserved) continue;
            free.Add(g);
            if (g.deltaPosition != Vector2.zero || f.swiping) { swipe = g; swiper = f; }
        }
        // Any nonzero movement starts a swipe and any change in distance fires a pinch; EasyTouch
        // first waits for its swipe tolerance and minimum pinch length.
        if (free.Count == 1 && swipe != null && swipe.deltaPosition != Vector2.zero)
        {
            if (!swiper.swiping)
            {
                swiper.swiping = true;
                Send(On_SwipeStart, new Gesture { fingerIndex = swipe.fingerIndex, touchCount = n, position = swipe.position - swipe.deltaPosition });
            }
            Send(On_Swipe, swipe);
        }
        else if (free.Count == 2)
        {
            Gesture a = free[0], b = free[1];
            float now = Vector2.Distance(a.position, b.position), before = Vector2.Distance(a.position - a.deltaPosition, b.position - b.deltaPosition);
            var g = new Gesture { fingerIndex = a.fingerIndex, touchCount = n, position = (a.position + b.position) * 0.5f, deltaPinch = Mathf.Abs(now - before) };
            if (now < before) Send(On_PinchIn, g);
            else if (now > before) Send(On_PinchOut, g);
        }
    }
}
