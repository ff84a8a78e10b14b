/*
 * Swings a cannon barrel back and forth about its z axis between two angles, with Update stepping
 * it each frame while unpaused. ResetToBeginning sets the sweep bounds and direction, places the
 * barrel at m_startAngle and pauses it. Play and Stop only toggle the pause flag, so Play should
 * follow a reset. GetCurrentAngle reports the angle being swept.
 */
using UnityEngine;

public class CannonAim : CannonBase {

	private float m_start;												//<!起始值
	private float m_end;												//<!结束值
	private LineRenderer m_lineRenderer;								//<!炮台线性发射器

	private bool m_isStop = true;										//<!是否暂停

	private bool m_positive = true;										//<!是否正向移动

	public float m_currentAngle;										//<!当前角度	
	public float m_speed = 10f;											//<!速度

	public float m_startAngle = 10f;									//<!起始角度
	public float m_endAngle = 50f;										//<!结束角度

	public override void Play() {
		m_isStop = false;
	}

	public override void Stop() {
		m_isStop = true;
	}

	//重置到起点
	public override void ResetToBeginning() {
		// Bounds are stored low to high so Update can compare against them; with m_startAngle 50
		// and m_endAngle 10, m_start is 10, m_end is 50, and the sweep begins by moving down from
		// 50.
		if(m_startAngle <= m_endAngle) {
			m_start = m_startAngle;
			m_end = m_endAngle;
			m_positive = true;
		} else {
			m_start = m_endAngle;
			m_end = m_startAngle;
			m_positive = false;
		}
		m_currentAngle = m_startAngle;
		m_barrel.transform.rotation = AxialEuler(Quaternion.Euler(0f,0f,-m_startAngle));
		m_isStop = true;

		RemoveLineRenderer();
	}

	protected void RemoveLineRenderer() {
		m_lineRenderer = gameObject.GetComponentInChildren<LineRenderer>();
		if(m_lineRenderer != null) {
			Destroy(m_lineRenderer);
		}
	}

	//重置到终点
	public void ResetToEnding() {
		m_barrel.transform.rotation = AxialEuler(Quaternion.Euler(0f,0f,-m_endAngle));
		m_currentAngle = m_endAngle;
	}

	public override float GetCurrentAngle() {
		return m_currentAngle;
	}

	protected override void OnCollisionRegister(Collision collision) {
		base.OnCollisionRegister(collision);
	}

	void Update () {
		if(m_isStop) return;

		if(m_positive) {
			m_currentAngle += Time.deltaTime * m_speed;
			if(m_currentAngle >= m_end) {
				m_positive = false;
			}
		} else {
			m_currentAngle -= Time.deltaTime * m_speed;
			if(m_currentAngle <= m_start) {
				m_positive = true;
			}
		}

		m_barrel.transform.rotation = AxialEuler(Quaternion.Euler(0f,0f,-m_currentAngle));
	}

}
