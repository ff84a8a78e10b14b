using UnityEngine;

/// <summary>
/// Sits on a cannon's or an obstacle's collider. It does not take OnCollisionEnter itself: the
/// player's CollisionListen hands it the contact through DispatchEvent.
/// </summary>
public class CollisionRegister : MonoBehaviour
{
    public delegate void CallBackCollision(Collision collision);

    public CallBackCollision m_callBackCollision;

    /// <summary>
    /// On from the start, since obstacles never set it.
    /// </summary>
    public bool IsListen { get; set; } = true;

    public static CollisionRegister Builder(GameObject obj)
    {
        return obj.AddComponent<CollisionRegister>();
    }

    public void DispatchEvent(Collision collision)
    {
        if (IsListen && m_callBackCollision != null)
        {
            m_callBackCollision(collision);
        }
    }
}
