using UnityEngine;

/// <summary>
/// Ends the round once (id 1, OVER) when the flying player leaves the camera's width or goes far
/// below or above the target cannon.
/// </summary>
public class EdgeController : MonoBehaviour
{
    private GameObject m_target;
    // Kept when the target's section is removed; 0, the first section, until a target is set.
    private float m_targetY;
    private bool m_isOver;

    public static EdgeController Builder()
    {
        return new GameObject("EdgeController").AddComponent<EdgeController>();
    }

    public void SetTarget(GameObject cannon)
    {
        m_target = cannon;
    }

    void Update()
    {
        PlayerController player = Singleton<GameApp>.GetSingleton().GetState<GameState>(StateNames.GAME).GetGameController.GetPlayerController;
        if (m_isOver || !player || player.m_playerType != PlayerType.EMISSION)
        {
            return;
        }
        if (m_target)
        {
            m_targetY = m_target.transform.position.y;
        }
        Camera camera = Camera.main;
        Vector3 position = player.transform.position;
        if (Mathf.Abs(position.x - camera.transform.position.x) > camera.orthographicSize * camera.aspect
            || position.y < m_targetY - camera.orthographicSize
            || position.y > m_targetY + 2 * camera.orthographicSize)
        {
            m_isOver = true;
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.GAME, GameType.OVER));
        }
    }

    public void DestroyLocal()
    {
        Destroy(gameObject);
    }
}
