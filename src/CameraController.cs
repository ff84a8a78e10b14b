using UnityEngine;

/// <summary>
/// Sits on the camera: follows the player's cannon (LOOKCANNON) or the flying player (LOOKPLAYER) in
/// y, shakes on SHAKE and zooms to the size of each CameraSizeType. Before the player exists it
/// looks at the first cannon.
/// </summary>
public class CameraController : MonoBehaviour
{
    public bool m_isListen = true;
    public float m_offsetY = 4;
    public float m_followSpeed = 6;
    public float m_sizeSpeed = 4;
    public float m_shakeTime = 0.3f;
    public float m_shakeRange = 0.3f;

    private Camera m_camera;
    private CameraType m_cameraType = CameraType.LOOKCANNON;
    private float m_targetSize;
    private float m_shake;
    // The followed position; the shake is added on top of it.
    private Vector3 m_position;

    public static CameraController Builder(Camera camera)
    {
        return camera.gameObject.AddComponent<CameraController>();
    }

    void Awake()
    {
        m_camera = GetComponent<Camera>();
        m_position = transform.position;
        m_targetSize = GetSize(CameraSizeType.START);
    }

    void Start()
    {
        // A new round starts at the first cannon at once, wherever the last one ended.
        Follow(1);
    }

    public void SwitchCameraType(CameraType cameraType)
    {
        if (cameraType == CameraType.SHAKE)
        {
            m_shake = m_shakeTime;
        }
        else
        {
            m_cameraType = cameraType;
        }
        // Resting in a cannon gives back the taps that a CannonStill takes away for its flight.
        if (cameraType == CameraType.LOOKCANNON)
        {
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.CONTROL_OP, true));
        }
    }

    public void SwitchCameraSizeType(CameraSizeType cameraSizeType)
    {
        m_targetSize = GetSize(cameraSizeType);
    }

    float GetSize(CameraSizeType cameraSizeType)
    {
        switch (cameraSizeType)
        {
            case CameraSizeType.ENLARGE:
                return 8;
            case CameraSizeType.OVER:
                return 12;
            default:
                return 10;
        }
    }

    void LateUpdate()
    {
        if (m_isListen)
        {
            Follow(Time.deltaTime * m_followSpeed);
        }
        m_camera.orthographicSize = Mathf.Lerp(m_camera.orthographicSize, m_targetSize, Time.deltaTime * m_sizeSpeed);
        Vector3 shake = Vector3.zero;
        if (m_shake > 0)
        {
            m_shake -= Time.deltaTime;
            shake = new Vector3(Random.Range(-m_shakeRange, m_shakeRange), Random.Range(-m_shakeRange, m_shakeRange), 0);
        }
        transform.position = m_position + shake;
    }

    void Follow(float t)
    {
        Transform target = GetTarget();
        if (target != null)
        {
            m_position.y = Mathf.Lerp(m_position.y, target.position.y + m_offsetY, t);
        }
    }

    Transform GetTarget()
    {
        GameController gameController = Singleton<GameApp>.GetSingleton().GetState<GameState>(StateNames.GAME).GetGameController;
        PlayerController player = gameController.GetPlayerController;
        if (!player)
        {
            GameObject firstCannon = gameController.GetMapController.GetFirstCannon();
            return firstCannon ? firstCannon.transform : null;
        }
        if (m_cameraType == CameraType.LOOKPLAYER)
        {
            return player.transform;
        }
        CannonBase cannon = player.GetCurrentCannonBase();
        return cannon ? cannon.m_barrel.transform : null;
    }

    /// <summary>
    /// Removes only this component; the camera stays, without the shake.
    /// </summary>
    public void DestroyLocal()
    {
        transform.position = m_position;
        Destroy(this);
    }
}
