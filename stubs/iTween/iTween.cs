// Stand-in for the iTween plug-in: MoveTo to a "position" or along a "path" at a "speed" (linear, in world space),
// with "looptype" none/loop/pingPong and "oncomplete" sent by name to "oncompletetarget". The iTween component
// moves its object each Update; disabling it pauses the move, destroying it stops the move.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    private Hashtable m_args;
    private Vector3[] m_points;
    private float m_length;
    private float m_speed;
    private float m_distance;
    private bool m_backward;
    private LoopType m_loopType;
    private string m_onComplete;
    private GameObject m_onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashtable = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hashtable[args[i]] = args[i + 1];
        }
        return hashtable;
    }

    /// <summary>
    /// A new move replaces the one running on the target, as iTween does for tweens of one kind. The points are read
    /// on the tween's first frame, as iTween does, so a target or path moved in between is taken where it then is.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween old = target.GetComponent<iTween>();
        if (old != null)
        {
            Destroy(old);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.m_args = args;
        tween.m_speed = Convert.ToSingle(args["speed"]);
        tween.m_loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        tween.m_onComplete = args["oncomplete"] as string;
        tween.m_onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
    }

    private void ReadPoints()
    {
        List<Vector3> points = new List<Vector3>();
        if (m_args.Contains("position"))
        {
            points.Add(transform.position);
            points.Add(ToPoint(m_args["position"]));
        }
        else
        {
            if (!m_args.Contains("movetopath") || (bool)m_args["movetopath"])
            {
                points.Add(transform.position);
            }
            foreach (object point in (IEnumerable)m_args["path"])
            {
                points.Add(ToPoint(point));
            }
        }
        m_points = points.ToArray();
        for (int i = 1; i < m_points.Length; ++i)
        {
            m_length += Vector3.Distance(m_points[i - 1], m_points[i]);
        }
    }

    private static Vector3 ToPoint(object point)
    {
        Transform t = point as Transform;
        return t != null ? t.position : (Vector3)point;
    }

    void Update()
    {
        if (m_points == null)
        {
            ReadPoints();
        }
        m_distance += m_speed * Time.deltaTime;
        bool finished = m_distance >= m_length;
        if (finished && m_loopType != LoopType.none)
        {
            if (m_length <= 0f)
            {
                m_distance = 0f;
            }
            else
            {
                // Keep the surplus of the step on the next lap.
                m_distance %= m_length;
                if (m_loopType == LoopType.pingPong)
                {
                    m_backward = !m_backward;
                }
            }
            finished = false;
        }
        if (finished)
        {
            m_distance = m_length;
        }
        transform.position = PointAt(m_backward ? m_length - m_distance : m_distance);
        if (finished)
        {
            Destroy(this);
            if (!string.IsNullOrEmpty(m_onComplete) && m_onCompleteTarget != null)
            {
                m_onCompleteTarget.SendMessage(m_onComplete);
            }
        }
    }

    // The point at the given distance along the polyline of m_points.
    private Vector3 PointAt(float distance)
    {
        for (int i = 1; i < m_points.Length; ++i)
        {
            float segment = Vector3.Distance(m_points[i - 1], m_points[i]);
            if (distance <= segment && segment > 0f)
            {
                return Vector3.Lerp(m_points[i - 1], m_points[i], distance / segment);
            }
            distance -= segment;
        }
        return m_points[m_points.Length - 1];
    }
}
