/*
 * Swings m_center back and forth about its Z axis between m_startAngle and m_endAngle at
 * m_aimSpeed degrees per second. It turns one way until it reaches a bound and then reverses.
 * ResetAimToBeginning orders the bounds and parks it, stopped, at the start angle. Play and Stop
 * toggle the per-frame motion, and Awake starts it when m_automaticallyAim is set.
 */
using UnityEngine;

/// <summary>
/// 障碍物：瞄准靶
/// </summary>
public class ObstacleAim : ObstacleBase
{
    private float m_start;
    private float m_end;
    public GameObject m_center;
    public GameObject m_brick;
    
    public float m_currentAngle;
    private bool m_isStop = true;
    private bool m_positive = true;
    /// <summary>
    /// Extra local rotation appended by AxialEuler; zero leaves the swing unchanged.
    /// </summary>
    private Vector3 m_axial = new Vector3(0, 0, 0);
    public bool m_automaticallyAim = true;
    public float m_radius = 1;
    public float m_aimSpeed = 10;
    public float m_startAngle =10;
    public float m_endAngle =50;

    public void Awake()
    {
        m_IsCanCrushed = false;
        ResetAimToBeginning();
        if (m_automaticallyAim){
            Play();
        }
    }
    void Update()
    {
        if (m_isStop)
        {
            return;
        }
        if (m_positive)
        {
            m_currentAngle += Time.deltaTime * m_aimSpeed;
            // The angle can pass the bound by up to one frame's step before reversing; e.g. at
            // speed 10 with a 0.1 s frame, 49.5 becomes 50.5.
            if (m_currentAngle >= m_end)
            {
                m_positive = false;
            }
        }
        else
        {
            m_currentAngle -= Time.deltaTime * m_aimSpeed;
            if (m_currentAngle <= m_start)
            {
                m_positive = true;
            }
        }
        
        m_center.transform.rotation = AxialEuler(Quaternion.Euler(0, 0, -m_currentAngle));
    }
    public override void OnCollisionRegister(Collision collision)
    {
    }
    public void Play(){
        m_isStop = false;
    }
    public void Stop(){
        m_isStop = true;
    }
    public void ResetAimToBeginning()
    {
        // Bounds are sorted so m_start is the smaller one; with start 50 and end 10, the range is
        // 10 to 50 and the swing begins at 50 heading down.
        if (m_startAngle <= m_endAngle){
            m_start = m_startAngle;//开始值
            m_end = m_endAngle;//结束值
            m_positive = true;//是否是正向旋转还是反向旋转
        }else{
            m_start = m_endAngle;//开始值
            m_end = m_startAngle;//结束值
            m_positive = false;//是否是正向旋转还是反向旋转
        }
        m_currentAngle = m_startAngle;//当前值
        m_brick.transform.position = m_center.transform.TransformPoint(0, m_radius, 0);
        m_center.transform.rotation = AxialEuler(Quaternion.Euler(0, 0, -m_startAngle));
        m_isStop = true;
    }
    /// <summary>
    /// Unlike ResetAimToBeginning, this leaves the direction and running state as they were.
    /// </summary>
    public void ResetAimToEnding()
    {
        m_brick.transform.position = m_center.transform.TransformPoint(0, m_radius, 0);
        m_center.transform.rotation = AxialEuler(Quaternion.Euler(0, 0, -m_endAngle));
        m_currentAngle = m_endAngle;
    }
    public float GetCurrentAngle(){
        return m_currentAngle;
    }
    public Quaternion AxialEuler(Quaternion rotation){
        return rotation * Quaternion.Euler(m_axial);
    }
} 
