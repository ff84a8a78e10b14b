/*
 * Turns raw touch input into gameplay callbacks. Each LateUpdate sorts touches into click start,
 * click, drag start, drag, drag end, pinch scroll and a horizontal drag distance, then invokes
 * whichever public delegate is set. Setting IsListen false stops all processing. Presses and
 * clicks over an NGUI hovered object other than UIRoot go to m_onClickNGUI instead, and the drag
 * distance is not reported there. isDrag and the press point carry across frames from press to
 * release.
 */
using UnityEngine;

public class OpEventListen : MonoBehaviour
{
    public delegate void onUpdate();
    public delegate void VoidVector3(Vector3 point);
    public delegate void VoidFloatVector3(float delta, Vector3 point);
    public delegate void VoidFloat(float delta);

    onUpdate m_update;
    public onUpdate m_drawGizmos;
    public VoidVector3 m_onClick;
    public VoidVector3 m_onClickStart;
    public VoidVector3 m_onClickNGUI;
    public VoidVector3 m_onDragStart;
    public VoidVector3 m_onDrag;
    public VoidVector3 m_onDragEnd;
    public VoidFloatVector3 m_onScroll;
    public VoidFloat m_onDragMove;      

    bool m_isListen = true;
    bool isDrag;
    float m_delta;
    /// <summary>
    /// (-1,-1,0) marks no press in progress; OnWindow treats held-button movement as a drag only
    /// when the cursor differs from this stored press point.
    /// </summary>
    Vector3 m_firstPoint = new Vector3(-1, -1, 0);
    Vector3 m_lastPoint = Vector3.zero;
    /// <summary>
    /// Holds the distance from the previous pinch frame, so each scroll delta is relative to the
    /// last movement, not to the pinch start.
    /// </summary>
    float m_touchDistance;
    float m_currentDistance;
    Vector2 m_touchFirstPoint;
    Vector2 m_touchSecondPoint;

    /// <summary>
    /// Set only when a finger begins, so every scroll in one pinch reports the starting midpoint.
    /// </summary>
    Vector2 m_twoTouchCenterPoint;
    Vector2 m_twoTouchCenterPosition;
    float moveX;

    /// <summary>
    /// 是否监听
    /// </summary>
    public bool IsListen
    {
        get { return m_isListen; }
        set { m_isListen = value; }
    }

    void Start()
    {
        // Selects the handler that LateUpdate invokes every frame.
        m_update = OnPhone;
    }

    void LateUpdate()
    {
        if (!IsListen)
        {
            return;
        }
        m_update();
    }

    /// <summary>
    /// phone
    /// </summary>
    void OnPhone()
    {
        // Two or more touches are handled only as a pinch; clicks and drags need exactly one
        // touch.
        if (Input.touchCount >= 2)
        {
            if (Input.GetTouch(1).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Began)
            {
                m_touchFirstPoint = Input.GetTouch(0).position;
                m_touchSecondPoint = Input.GetTouch(1).position;
                m_twoTouchCenterPoint = (m_touchFirstPoint + m_touchSecondPoint) / 2;
                m_touchDistance = Vector2.Distance(m_touchFirstPoint,m_touchSecondPoint);
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                m_touchFirstPoint = Input.GetTouch(0).position;
                m_touchSecondPoint = Input.GetTouch(1).position;
                m_currentDistance = Vector2.Distance(m_touchFirstPoint,m_touchSecondPoint);
                // Relative change in finger distance: going from 100 to 120 pixels gives 0.2, and
                // from 120 to 100 gives about -0.17.
                m_delta = (m_currentDistance - m_touchDistance) / m_touchDistance;
                m_touchDistance = m_currentDistance;
                Scroll(m_delta, m_twoTouchCenterPoint);
            }
        }
        else if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Reset on press, as OnWindow does, so a drag whose release came in a two-touch frame
                // cannot leave it stuck on.
                isDrag = false;
                ClickStart(Input.GetTouch(0).position);
                // Records the press position that moveX later measures from.
                m_lastPoint = Input.mousePosition;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // The first Moved frame fires DragStart once; later Moved frames fire only Drag.
                if (!isDrag)
                {
                    DragStart(Input.GetTouch(0).position);
                    isDrag = true;
                }
                Drag(Input.GetTouch(0).position);
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                // A release with no Moved frame since the press counts as a click; otherwise it
                // ends the drag.
                if (!isDrag)
                {
                    Click(Input.GetTouch(0).position);
                }
                else
                {
                    DragEnd(Input.GetTouch(0).position);
                }
                isDrag = false;
                // World-space x distance between the press and release points through the main
                // camera, reported after both clicks and drags.
                moveX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - Camera.main.ScreenToWorldPoint(m_lastPoint).x;
                m_lastPoint = Vector3.zero;                
                DragMove(moveX);
            }
        }
    }

    /// <summary>
    /// windows
    /// </summary>
    void OnWindow()
    {
        //左键单击事件捕段        
        if (Input.GetMouseButtonDown(0))
        {
            isDrag = false;
            if (!isDrag)
            {
                m_firstPoint = Input.mousePosition;
                m_lastPoint = Input.mousePosition;
                ClickStart(Input.mousePosition);
            }
        }
        //拖拉事件捕段
        if (Input.GetMouseButton(0) && m_firstPoint != Input.mousePosition)
        {
            // A drag begins only once the cursor leaves the exact press pixel.
            if (!isDrag)
            {
                DragStart(Input.mousePosition);
                isDrag = true;
            }
            Drag(Input.mousePosition);
        }
        //左键松开事件
        if (Input.GetMouseButtonUp(0))
        {
            if (!isDrag)
            {
                Click(Input.mousePosition);
            }
            else
            {
                DragEnd(Input.mousePosition);
            }
            isDrag = false;
            m_firstPoint = new Vector3(-1, -1, 0);
            moveX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - Camera.main.ScreenToWorldPoint(m_lastPoint).x;
            m_lastPoint = Vector3.zero;                
            DragMove(moveX);
        }

        // Zero means the wheel did not move this frame.
        m_delta = Input.GetAxis("Mouse ScrollWheel");
        if (m_delta != 0)
        {
            Scroll(m_delta, Input.mousePosition);
        }
    }

    void OnDrawGizmos()
    {
        if (m_drawGizmos != null)
        {
            m_drawGizmos();
        }
    }

    void ClickStart(Vector3 point)
    {
        // A press over any NGUI object except the root goes to m_onClickNGUI instead of
        // m_onClickStart; Click applies the same rule on release.
        if (UICamera.hoveredObject != null && UICamera.hoveredObject.name != "UIRoot")
        {
            ClickNGUI( point);
            return;
        }
        if (m_onClickStart != null)
        {
            m_onClickStart(point);
        }
    }

    void Click(Vector3 point)
    {
        if (UICamera.hoveredObject != null && UICamera.hoveredObject.name != "UIRoot")
        {
            ClickNGUI(point);
            return;
        }
        if (m_onClick != null)
        {
            m_onClick(point);
        }
    }

    void ClickNGUI(Vector3 point)
    {
        if (m_onClickNGUI != null)
        {
            m_onClickNGUI(point);
        }
    }

    void DragStart(Vector3 point)
    {
        if (m_onDragStart != null)
        {
            m_onDragStart(point);
        }
    }

    void Drag(Vector3 point)
    {
        if (m_onDrag != null)
        {
            m_onDrag(point);
        }
    }

    void DragEnd(Vector3 point)
    {
        if (m_onDragEnd != null)
        {
            m_onDragEnd(point);
        }
    }

    void Scroll(float delta,Vector3 point)
    {
        if (m_onScroll != null)
        {
            m_onScroll(delta,point);
        }
    }

    void DragMove(float deltaX) {
        // No drag distance is reported when the release happens over NGUI other than the root.
        if (UICamera.hoveredObject != null && UICamera.hoveredObject.name != "UIRoot")
        {
            return;
        }
        if (m_onDragMove != null)
        {
            m_onDragMove(deltaX);
        }
    }

    public void DestroyLocal()
    {
        // Destroys the whole GameObject, not just this component.
        GameObject.Destroy(this.gameObject);
    }
}
