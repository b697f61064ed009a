// Stand-in for NGUI, the UI plug-in: the widgets, grid, scroll view, toggles and tweens the game uses.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // The serialized form, filled by a scene: a behaviour and the name of its method to call.
    public MonoBehaviour target;
    public string methodName;

    [NonSerialized] private Callback callback;

    public EventDelegate() { }

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        if (callback != null)
        {
            callback();
            return true;
        }
        if (target == null || string.IsNullOrEmpty(methodName))
            return false;
        // Only a parameterless method is found and invoked; NGUI's EventDelegate can also pass
        // parameters set in the scene.
        MethodInfo method = target.GetType().GetMethod(methodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (method == null)
            return false;
        method.Invoke(target, null);
        return true;
    }

    private bool Holds(Callback call)
    {
        return callback != null && callback.Equals(call);
    }

    /// <summary>
    /// There are no one-shot delegates here; NGUI's version removes those from the list after they
    /// run.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        // A copy, since a callback may add to or remove from the list.
        foreach (EventDelegate d in list.ToArray())
        {
            if (d != null)
                d.Execute();
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return null;
        foreach (EventDelegate d in list)
        {
            if (d != null && d.Holds(callback))
                return d;
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Holds(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}

public class UIRect : MonoBehaviour
{
    [SerializeField] protected float mAlpha = 1f;

    public virtual float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIPanel : UIRect
{
}

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;

    public Color color { get { return mColor; } set { mColor = value; } }

    // A widget's alpha is the alpha of its colour.
    public override float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
    [SerializeField] protected string mText = "";

    public string text { get { return mText; } set { mText = value; } }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] protected string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] protected Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

// Only used as a field type.
public class UIAtlas : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
    [SerializeField] protected bool mIsEnabled = true;

    /// <summary>
    /// A plain flag here; NGUI's button reads and switches its collider's enabled state and updates
    /// its colours.
    /// </summary>
    public bool isEnabled { get { return mIsEnabled; } set { mIsEnabled = value; } }
}

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value)
                return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>
    /// There are no toggle groups and no UIToggle.current here; NGUI sets current while onChange
    /// runs and switches off the other toggles of a group.
    /// </summary>
    void OnClick() { value = !value; }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    private bool reposition;
    private readonly HashSet<Transform> removed = new HashSet<Transform>();

    public bool repositionNow { get { return reposition; } set { reposition = value; } }

    void Update()
    {
        if (reposition)
        {
            reposition = false;
            Reposition();
        }
    }

    // The children the grid lays out, in child order.
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!removed.Contains(child))
                list.Add(child);
        }
        return list;
    }

    // Drops the child from the layout; the object itself stays where it is.
    public bool RemoveChild(Transform t)
    {
        if (t == null || t.parent != transform)
            return false;
        return removed.Add(t);
    }

    // One child per row, cellHeight apart, downwards from the grid's origin.
    public void Reposition()
    {
        // NGUI's grid can also arrange children in columns, by cellWidth, and sort them; here
        // children only stack in one column.
        int row = 0;
        foreach (Transform child in GetChildList())
        {
            if (!child.gameObject.activeSelf)
                continue;
            child.localPosition = new Vector3(0f, -row * cellHeight, 0f);
            row++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    private Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void ResetPosition()
    {
        // Returns to the Awake position; NGUI's version places the content from its bounds
        // instead.
        transform.localPosition = startPosition;
    }

    /// <summary>
    /// Never moves anything and always reports false; NGUI's version pulls the content back inside
    /// the panel and returns whether it moved.
    /// </summary>
    public bool RestrictWithinBounds(bool instant) { return false; }
}

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;

    private float elapsed;

    protected abstract void Sample(float factor);

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        float time = elapsed - delay;
        if (time < 0f)
            return;
        // The factor is linear, the tween plays once, and there is no onFinished; NGUI's tweener
        // passes the factor through an eased animation curve by default and can loop or ping-pong.
        float factor = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
        Sample(factor);
        if (factor >= 1f)
            enabled = false;
    }

    protected static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
            tween = go.AddComponent<T>();
        tween.elapsed = 0f;
        tween.duration = duration;
        tween.delay = delay;
        tween.enabled = true;
        return tween;
    }

    // Called by each Begin once from and to are set: a tween with no duration and no delay ends at once.
    protected void FinishIfInstant()
    {
        if (duration <= 0f && delay <= 0f)
        {
            Sample(1f);
            enabled = false;
        }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIRect rect { get { return GetComponent<UIRect>(); } }

    protected override void Sample(float factor)
    {
        if (rect != null)
            rect.alpha = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration, delay);
        tween.from = tween.rect != null ? tween.rect.alpha : 1f;
        tween.to = alpha;
        tween.FinishIfInstant();
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration, 0f);
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.FinishIfInstant();
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration, 0f);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.FinishIfInstant();
        return tween;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Sample(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.color = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration, 0f);
        UIWidget widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? widget.color : Color.white;
        tween.to = color;
        tween.FinishIfInstant();
        return tween;
    }
}

public class TweenVolume : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float factor)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
            source.volume = Mathf.Lerp(from, to, factor);
    }

    public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
    {
        TweenVolume tween = Begin<TweenVolume>(go, duration, 0f);
        AudioSource source = go.GetComponent<AudioSource>();
        tween.from = source != null ? source.volume : 1f;
        tween.to = targetVolume;
        tween.FinishIfInstant();
        return tween;
    }
}

public class SpringPosition : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    // Closes a strength-dependent share of the gap each frame (unscaled time, as NGUI's default).
    void Update()
    {
        Vector3 pos = Vector3.Lerp(transform.localPosition, target, strength * Time.unscaledDeltaTime);
        if (Vector3.Distance(pos, target) <= 0.001f)
        {
            pos = target;
            enabled = false;
        }
        transform.localPosition = pos;
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition spring = go.GetComponent<SpringPosition>();
        if (spring == null)
            spring = go.AddComponent<SpringPosition>();
        spring.target = pos;
        spring.strength = strength;
        spring.enabled = true;
        return spring;
    }
}
