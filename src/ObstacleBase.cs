/*
 * Base for obstacles. Start hooks a child collider's CollisionRegister to the subclass's
 * OnCollisionRegister. When m_automatically is set and the object and both transforms are
 * assigned, Start also snaps m_obstacleObject to the start point and begins an iTween ping-pong.
 * ToEnd and ToStart each name the other as their oncomplete callback, so the loop runs until Pause
 * or a reset removes the iTween component.
 */
using UnityEngine;

/// <summary>
/// 障碍物的抽象类
/// </summary>
public abstract class ObstacleBase : MonoBehaviour
{
    public bool m_automatically;
    /// <summary>
    /// Set by subclasses in Awake and read through GetIsCanCrushed.
    /// </summary>
    protected bool m_IsCanCrushed;
    public bool GetIsCanCrushed{
        get { return m_IsCanCrushed; }
    }
    protected CollisionRegister m_collisionRegister;
    public GameObject m_obstacleObject;
    public Transform m_startTransform;
    public Transform m_endTransform;
    public iTween.EaseType m_toEndEaseType = iTween.EaseType.linear;
    public iTween.EaseType m_toStartEaseType = iTween.EaseType.linear;
    public float m_toStartSpeed = 10;
    public float m_toEndSpeed = 10;
    public abstract void OnCollisionRegister(Collision collision);
       
    protected virtual void ToEnd(){
        // iTween calls oncomplete by method name on oncompletetarget, so renaming ToStart or ToEnd
        // breaks the loop; speed is units per second, not a duration.
        iTween.MoveTo(m_obstacleObject,iTween.Hash(
            "position", m_endTransform,
            "speed", m_toEndSpeed,
            "easetype", m_toEndEaseType,
            "oncompletetarget",gameObject,
            "oncomplete", "ToStart"
            ));
    }
    protected virtual void ToStart()
    {
        iTween.MoveTo(m_obstacleObject, iTween.Hash(
            "position", m_startTransform,
            "speed", m_toStartSpeed,
            "easetype", m_toStartEaseType,
            "oncompletetarget", gameObject,
            "oncomplete", "ToEnd"
            ));
    }
    /// <summary>
    /// Only looks on m_obstacleObject; removing the tween stops the motion where it is.
    /// </summary>
    public virtual void Pause(){
        if (m_obstacleObject!=null){
            iTween iTween = m_obstacleObject.gameObject.GetComponent<iTween>();
            if (iTween != null)
            {
                Destroy(iTween);
            }
        }
    }
    protected virtual void Start(){
        // GetComponentInChildren also checks this object itself and returns the first match, so
        // only one collider gets a register.
        Collider collider = GetComponentInChildren<Collider>();
            if (collider) {
            m_collisionRegister = CollisionRegister.Builder(collider.gameObject);
            m_collisionRegister.m_callBackCollision = OnCollisionRegister;
        }
        if (m_automatically && m_startTransform && m_endTransform && m_obstacleObject){
            ResetToBeginning();
            ToEnd();
        }
    }
    protected virtual void OnDrawGizmos()
    {
        if (m_startTransform&&m_endTransform){
            Gizmos.DrawLine(m_startTransform.position, m_endTransform.position);
        }
    }
    public void DestroyLocal(float time = 0){
        Destroy(this.gameObject,time);
    }
    /// <summary>
    /// 重置并将动画定向到起点
    /// </summary>
    public void ResetToBeginning(){
        // Searches this object and its children, removes the first tween found, then snaps; the
        // transforms are not null-checked here as they are in Start.
        iTween iTween = this.gameObject.GetComponentInChildren<iTween>();
        if (iTween){
            Destroy(iTween);
        }
        m_obstacleObject.transform.position = m_startTransform.position;
    }
    /// <summary>
    /// 重置并将动画定向到终点
    /// </summary>
    public void ResetToEnding()
    {
        iTween iTween = this.gameObject.GetComponentInChildren<iTween>();
        if (iTween)
        {
            Destroy(iTween);
        }
        m_obstacleObject.transform.position = m_endTransform.position;
    }
}
