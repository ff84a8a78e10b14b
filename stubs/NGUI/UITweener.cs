// Stand-in for the NGUI plug-in: UITweener and the tweens the game uses (TweenAlpha, TweenColor, TweenRotation,
// TweenScale). A tween runs forward over its duration in Update, sets its final value, turns itself off and
// calls its finished callback.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float m_factor;
    private List<EventDelegate> m_onFinished = new List<EventDelegate>();

    public void ResetToBeginning()
    {
        m_factor = 0f;
        OnUpdate(0f);
    }

    public void PlayForward()
    {
        enabled = true;
        OnUpdate(m_factor);
    }

    // Replaces any earlier callback.
    public void SetOnFinished(EventDelegate.Callback del)
    {
        m_onFinished.Clear();
        m_onFinished.Add(new EventDelegate(del));
    }

    void Update()
    {
        m_factor += duration > 0f ? Time.deltaTime / duration : 1f;
        if (m_factor >= 1f)
        {
            m_factor = 1f;
            OnUpdate(1f);
            enabled = false;
            EventDelegate.Execute(m_onFinished);
        }
        else
        {
            OnUpdate(m_factor);
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect rect = GetComponentInChildren<UIRect>();
        if (rect != null)
        {
            rect.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponentInChildren<UIWidget>();
        if (widget != null)
        {
            widget.color = Color.Lerp(from, to, factor);
        }
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}
