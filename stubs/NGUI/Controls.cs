// Stand-in for NGUI's event listener, slider, scroll view, panel, grid, spring panel and scale/position tweens, written for this project from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

    public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>(); }
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public EventDelegate(Callback call) { callback = call; }
    internal static void Execute(List<EventDelegate> list) { foreach (var d in list.ToArray()) d.callback(); }
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float current = 1f;
    public float value
    {
        get { return current; }
        set { value = Mathf.Clamp01(value); if (value == current) return; current = value; EventDelegate.Execute(onChange); }
    }
}

public class UIScrollView : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// A fixed field here; NGUI computes finalClipRegion from the panel's clipping and offset.
    /// </summary>
    public Vector4 finalClipRegion = new Vector4(0, 0, 1920, 1080);
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f, cellHeight = 200f;
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target, straightTarget;
    public float strength = 10f;

    /// <summary>
    /// Only the transform moves; NGUI's SpringPanel also shifts the panel's clip offset so the
    /// clipped view stays in place.
    /// </summary>
    void Update()
    {
        var pos = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime));
        if ((pos - target).sqrMagnitude < 0.01f) { pos = target; enabled = false; }
        transform.localPosition = pos;
    }

    public void SetToTarget() { target = straightTarget; transform.localPosition = target; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var tw = Begin<TweenScale>(go, duration);
        tw.from = go.transform.localScale;
        tw.to = scale;
        if (duration <= 0f) { tw.Sample(1f); tw.enabled = false; }
        return tw;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var tw = Begin<TweenPosition>(go, duration);
        tw.from = go.transform.localPosition;
        tw.to = pos;
        if (duration <= 0f) { tw.Sample(1f); tw.enabled = false; }
        return tw;
    }
}
