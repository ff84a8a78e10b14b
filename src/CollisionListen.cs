using UnityEngine;

/// <summary>
/// Forwards the OnCollisionEnter message of its object to m_onCollisionEnter.
/// </summary>
public class CollisionListen : MonoBehaviour
{
    public delegate void OnCollision(Collision collision);

    public OnCollision m_onCollisionEnter;

    public static CollisionListen Builder(GameObject obj)
    {
        return obj.AddComponent<CollisionListen>();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (m_onCollisionEnter != null)
        {
            m_onCollisionEnter(collision);
        }
    }
}
