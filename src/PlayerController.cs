/*
 * Drives the launched character: it sits in a cannon barrel while loading, flies straight out
 * along the barrel when fired, and dies on command. SwitchType is the state machine. For each
 * state it reparents, toggles colliders, plays animations and sends background and camera events,
 * and it swaps m_onUpdate so Update runs the flight step only in EMISSION. Collisions arrive
 * through a CollisionListen and are forwarded to the hit object's CollisionRegister, which is how
 * obstacles react. During flight it records the greatest height above the first barrel into
 * GameDataModule.Distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Building the specified cannonBase.
    /// </summary>
    /// <param name="cannonBase">Cannon base.</param>
    public static PlayerController Building(CannonBase cannonBase,int selectRoleId){
		// Records the chosen role, then instantiates the prefab named by that role's gift data.
		// The cannon is assigned here because Start, which runs later, reads it for the baseline
		// height and the first LOAD state.
		GameDataModule _gameDataModule=DataModuleManager.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
		_gameDataModule.LastPlayRoleId=selectRoleId;
		LocalModels.Bean.Gift_Sheet1 _gift=_gameDataModule.GetGiftDataById(selectRoleId);
        GameObject obj = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/Game/Role/"+_gift.RoleModelName));
        PlayerController playerController = obj.AddComponent<PlayerController>();
        playerController.m_currentCannonBase = cannonBase;
        return playerController;
    }
    public Animator GetAnimator{
        get{
            return m_animator;
        }
    }
    delegate void OnUpdate();
    private Animator m_animator;
    private CollisionListen m_collisionListen;
    /// <summary>
    /// Per-frame step run by Update; it is OnUpdateEmission during flight and null otherwise.
    /// </summary>
    private OnUpdate m_onUpdate;
    private Collider[] m_colliders;
    private Renderer[] m_renderers;
    [SerializeField]
    private CannonBase m_currentCannonBase;
    private GameDataModule m_gameDataModule;
    public PlayerType m_playerType;
    public float m_emissionSpeed = 20;
    private float m_startClamp;
    private GameObject m_emissionEffect;
    private float m_animatorSpeed;
    public GameObject m_hitpoint;
    private bool m_isStill;
    private float m_distance;
    void Start(){
        m_gameDataModule = DataModuleManager.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
        m_collisionListen = CollisionListen.Builder(this.gameObject);
        m_collisionListen.m_onCollisionEnter = OnListenEnter;
        m_animator = gameObject.GetComponentInChildren<Animator>();
        if (m_animator){
            m_animatorSpeed = m_animator.speed;
        }
        m_colliders = gameObject.GetComponentsInChildren<Collider>();
        m_renderers = gameObject.GetComponentsInChildren<Renderer>();
        // Baseline for distance: the height of the first barrel.
        m_startClamp = m_currentCannonBase.m_barrel.transform.position.y;
        // Only direct children are searched. m_hitpoint must be found before the LOAD switch
        // below, because ActiveEmissionEffect reads its position.
        for (int i = 0, childCount = gameObject.transform.childCount; i < childCount; i++)
        {
            if (gameObject.transform.GetChild(i).gameObject.name == "Hitpoint")
            {
                m_hitpoint = gameObject.transform.GetChild(i).gameObject;
                break;
            }
        }

        SetCurrentCannonBase(m_currentCannonBase);
        ActiveEmissionEffect(false);
    }
    void Update(){
        if (m_onUpdate!= null){
            m_onUpdate();
        }
    }
    void PlayAnimation(string animationName){
        if (m_animator == null){
            return;
        }        
        m_animator.Play(animationName, 0, 0f);
    }
    public void SwitchType(PlayerType playerType)
    {
        // DEATH is final, so later switches are ignored. A repeated EMISSION is ignored so a
        // flight is not restarted, but a repeated LOAD is allowed.
        if (m_playerType == PlayerType.DEATH) return;
        if (playerType == PlayerType.EMISSION && m_playerType == PlayerType.EMISSION) return;
        m_playerType = playerType;
        if (m_animator != null)
        {
            // Restores the speed that OnBomb may have changed.
            m_animator.speed = m_animatorSpeed;
        }
        switch (playerType){
            case PlayerType.LOAD:
                SetCollidersEnabled(false);
                // Placed 0.7 units along the barrel's local up axis and parented to the barrel, so
                // it moves with the cannon.
                transform.position = m_currentCannonBase.m_barrel.transform.TransformPoint(new Vector3(0, 0.7f, 0));
                transform.rotation = m_currentCannonBase.m_barrel.transform.rotation;
                transform.parent = m_currentCannonBase.m_barrel.transform;
                m_onUpdate = null;
                if (m_currentCannonBase)
                {
                    // Only the first LOAD into a still cannon in a row triggers the zoom and slow
                    // motion; loading into any other kind of cannon clears m_isStill.
                    if (m_currentCannonBase is CannonStill)
                    {
                        if (!m_isStill)
                        {
                            m_isStill = true;
                            EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.ENLARGE, CameraSizeType.ENLARGE));
                            PlayAnimation("xuli");
                            // WaitForSeconds counts scaled time, so at scale 0.5 the 0.2 s wait in
                            // WaitStill lasts about 0.4 s of real time before the scale returns to
                            // 1.
                            Time.timeScale = 0.5f;
                            StartCoroutine(WaitStill());
                            m_currentCannonBase.SetStorageCapacity(true);
                        }
                    }
                    else
                    {
                        m_currentCannonBase.SetStorageCapacity(false);
                        PlayAnimation("load");
                        m_isStill = false;
                    }
                    m_currentCannonBase.SwitchCannonType(CannonType.LOAD);
                    // Distance is set to the current barrel's height above the baseline, e.g. a
                    // barrel at 42 with a baseline of 2 gives 40.
                    m_gameDataModule.Distance = m_currentCannonBase.m_barrel.transform.position.y - m_startClamp;
                }
                ActiveEmissionEffect(false);
                EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.SWITCH_GAME_BACKGROUND,true));
                EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.CAMERA_CONTROLLER,CameraType.LOOKCANNON));
			break;
            case PlayerType.EMISSION:
                SetCollidersEnabled(true);
                transform.position = m_currentCannonBase.m_barrel.transform.TransformPoint(new Vector3(0, 0.7f, 0));
                transform.rotation = m_currentCannonBase.m_barrel.transform.rotation;
                // Unparented so the barrel no longer carries it; the rotation copied above sets
                // the flight direction.
                transform.parent = null;
                if (m_currentCannonBase){
                    if(m_currentCannonBase is CannonStill){
                        PlayAnimation("xulifashe"); 
                    }else{
                        PlayAnimation("emission"); 
                    }
                    ActiveEmissionEffect(true);
                    m_currentCannonBase.SwitchCannonType(CannonType.EMISSION);
                }
                EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.SWITCH_GAME_BACKGROUND, false));
                m_onUpdate = OnUpdateEmission;
                EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.CAMERA_CONTROLLER, CameraType.LOOKPLAYER));
			break;
            case PlayerType.DEATH:
                TrailRenderer trail = this.gameObject.GetComponentInChildren<TrailRenderer>();
                if(trail!=null){
                    trail.enabled=false;
                }
                EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.CAMERA_CONTROLLER, CameraType.SHAKE));
                PlayAnimation("death");
			m_onUpdate= null;
                ActiveEmissionEffect(false);
                // Clearing the handler stops further collisions from being forwarded after death.
                m_collisionListen.m_onCollisionEnter = null;
                EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.SWITCH_GAME_BACKGROUND, false));
			break;
            default :
			break;
        }
    }
    IEnumerator WaitStill()
    {
        yield return new WaitForSeconds(0.2f);
        Time.timeScale = 1;
        EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.ENLARGE, CameraSizeType.NARROW));
    }
    public void CrashDeath(OverType _otype){
        if(_otype==OverType.CRASH_OVER){  ///撞死
            Rigidbody rigidbody = gameObject.GetComponentInChildren<Rigidbody>();
            rigidbody.useGravity = true;
            rigidbody.constraints = RigidbodyConstraints.None;
            rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
            rigidbody.constraints |= RigidbodyConstraints.FreezeRotationX;
            rigidbody.constraints |= RigidbodyConstraints.FreezeRotationY;
        }
    }
    /// <summary>
    /// 炸飞
    /// </summary>
    /// <param name="speed">Speed.</param>
    public void OnBomb(float speed)
    {
        if (m_animator == null)
        {
            return;
        }
        // The speed stays changed until the next SwitchType restores it.
        m_animator.speed = speed;
        m_animator.Play("bomb");
    }
    public void SetCurrentCannonBase(CannonBase cannonBase){
        m_currentCannonBase = cannonBase;
        SwitchType(PlayerType.LOAD);
    }
    public CannonBase GetCurrentCannonBase(){
        return m_currentCannonBase;
    }
    public void ActiveEmissionEffect(bool active, bool isMax = false)
    {
        if (isMax)
        {
            EffectController.Builder().ActiveEffect("Effect_juese", active, m_hitpoint.transform.position, transform.rotation, transform);
        }
        else
        {
            EffectController.Builder().ActiveEffect("Effect_juese", active, m_hitpoint.transform.position, transform.rotation, transform);
        }
        if (!active){
            EffectController.Builder().ActiveEffect("Effect_juese", active, m_hitpoint.transform.position, transform.rotation, transform);
        }
    }

    public void SetCollidersEnabled(bool enabled){
        for (int i = 0; i < m_colliders.Length; i++){
            m_colliders[i].enabled = enabled;
        }
    }
    public void SetRenderersEnabled(bool enabled)
    {
        for (int i = 0; i < m_renderers.Length; i++)
        {
            m_renderers[i].enabled = enabled;
        }
    }

    /// <summary>
    /// Hands the contact to the CollisionRegister on the object hit; ObstacleBase.Start points that
    /// register's m_callBackCollision at the obstacle's OnCollisionRegister.
    /// </summary>
    void OnListenEnter(Collision collision){
        CollisionRegister collisionRegister = collision.gameObject.GetComponent<CollisionRegister>();
        if (collisionRegister)  {
            collisionRegister.DispatchEvent(collision);
        }
    }
    void OnUpdateEmission(){
        // Moves along the local up axis, the barrel direction copied at launch; at speed 20 and 60
        // fps that is about 0.33 units per frame.
        transform.Translate(0, m_emissionSpeed * Time.deltaTime, 0, Space.Self);

        m_distance = transform.position.y - m_startClamp;
        
        // Keeps the highest value reached, so falling back does not lower Distance.
        if (m_distance > m_gameDataModule.Distance){
            m_gameDataModule.Distance = m_distance;
        }
    }

    public void DestroyLocal(){
        // Detached first because Destroy takes effect at the end of the frame, so the barrel stops
        // listing it as a child at once.
        transform.parent = null;
        Destroy(this.gameObject);
    }
}
