// Stand-in for the NGUI plug-in: widgets (UILabel, UISprite, UITexture, UIPanel), UIButton, EventDelegate,
// UIEventListener and UICamera with the click that NGUI sends (an OnClick message to an active object whose
// collider is enabled).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private Callback m_callback;

    public EventDelegate(Callback call)
    {
        m_callback = call;
    }

    public void Execute()
    {
        if (m_callback != null)
        {
            m_callback();
        }
    }

    // A copy is run, so a callback may change the list it was called from.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            del.Execute();
        }
    }
}

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    private float m_alpha = 1f;

    public override float alpha
    {
        get { return m_alpha; }
        set { m_alpha = value; }
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}

public class UICamera : MonoBehaviour
{
    // The object under the touch while NGUI handles it; null otherwise.
    public static GameObject hoveredObject;

    public static Camera mainCamera
    {
        get
        {
            UICamera uiCamera = FindObjectOfType<UICamera>();
            return uiCamera != null ? uiCamera.GetComponent<Camera>() : null;
        }
    }

    /// <summary>
    /// Host call: clicks go as NGUI would. Only an active object with an enabled collider takes the
    /// click; it is hovered while its OnClick message runs. Returns whether the click was sent.
    /// </summary>
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider collider = go.GetComponent<Collider>();
        if (collider == null || !collider.enabled) return false;
        hoveredObject = go;
        go.SendMessage("OnClick");
        hoveredObject = null;
        return true;
    }
}
