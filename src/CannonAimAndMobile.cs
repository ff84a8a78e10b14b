/*
 * Combines two motions: iTween moves m_cannon along the m_path points in a linear ping-pong loop,
 * while Update sweeps the barrel between m_startAngle and m_endAngle at m_speedAim degrees per
 * second. Play and Stop control both motions together, and ResetToBeginning and ResetToEnding each
 * call a Mobile half and an Aim half. The sweep bounds used by Update are set only in
 * ResetToBeginningForAim, so a reset is expected before Play.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 炮台移动并且瞄准
/// </summary>
public class CannonAimAndMobile : CannonBase {

	private float m_start;												//<!起始值
	private float m_end;												//<!结束值
	private LineRenderer m_lineRenderer;								//<!炮台线性发射器

	public GameObject m_cannon;											//<!炮台

	private bool m_isStop = true;										//<!是否暂停

	private bool m_positive = true;										//<!是否正向移动

	[HideInInspector]public iTween m_itween;							//<!缓动组件,用于移动炮台
	public float m_currentAngle;										//<!当前角度	
	public float m_speedMobile = 10f;									//<!移动速度
	public float m_speedAim = 10f;										//<!瞄准速度

	public List<Transform> m_path = new List<Transform>();				//<!路径
	public float m_startAngle = 10f;									//<!起始角度
	public float m_endAngle = 50f;										//<!结束角度

	public override void Play() {
		// The first Play creates the tween and caches the iTween component it adds to m_cannon;
		// later calls re-enable that cached component instead of starting a second tween, and Stop
		// disables it.
		if (m_itween != null) {
			m_itween.enabled = true;
		} else {
			if (m_cannon != null) {
				iTween.MoveTo(m_cannon, iTween.Hash(
					"path", m_path.ToArray(),
					"speed", m_speedMobile,
					"movetopath", true,
					"easetype", iTween.EaseType.linear,
					"looptype", iTween.LoopType.pingPong));
				m_itween = m_cannon.GetComponent<iTween>();
			}
		}
		m_isStop = false;
	}

	public override void Stop() {
		if (m_itween != null) {
			m_itween.enabled = false;
		}

		m_isStop = true;
	}

	public override void ResetToBeginning() {
		ResetToBeginningForMobile();
		ResetToBeginningForAim();
	}

	//重置到起点
	public void ResetToBeginningForMobile() {
		if(m_cannon) {
			if (m_path.Count > 0 && m_path[0] != null) {
				m_cannon.transform.position = m_path[0].transform.position;
			}
		} else {
			Debug.LogError("cannon is null!");
		}
	}

	//重置到起点
	public void ResetToBeginningForAim() {
		if(m_barrel != null) {
			// Sorts the two angles into m_start (low) and m_end (high); with m_startAngle 50 and
			// m_endAngle 10, the barrel starts at 50 and m_positive is false, so it first moves
			// down toward 10.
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
		} else {
			Debug.LogError("barrel is null!");
		}
	}

	//重置到终点
	public void ResetToEnding() {
		ResetToEndingForAim();
		ResetToEndingForMobile();
	}

	//重置到终点
	public void ResetToEndingForAim() {
		if(m_barrel != null) {
			m_barrel.transform.rotation = AxialEuler(Quaternion.Euler(0f,0f,-m_endAngle));
			m_currentAngle = m_endAngle;
		}
	}

	//重置到终点
	public void ResetToEndingForMobile() {
		if (m_path.Count > 0 && m_path[m_path.Count - 1] != null) {
			m_cannon.transform.position = m_path[m_path.Count - 1].transform.position;
		}
	}

	public override float GetCurrentAngle() {
		return m_currentAngle;
	}

	protected override void OnCollisionRegister(Collision collision) {
		base.OnCollisionRegister(collision);
	}

	void Update () {
		if(m_isStop) return;
		
		// Direction flips only after the bound is reached or passed, so the angle can overshoot by
		// one frame's step; at 10 degrees per second with 0.1 s frames, 49.5 goes to 50.5 before
		// turning back.
		if(m_positive) {
			m_currentAngle += Time.deltaTime * m_speedAim;
			if(m_currentAngle >= m_end) {
				m_positive = false;
			}
		} else {
			m_currentAngle -= Time.deltaTime * m_speedAim;
			if(m_currentAngle <= m_start) {
				m_positive = true;
			}
		}
		
		m_barrel.transform.rotation = AxialEuler(Quaternion.Euler(0f,0f,-m_currentAngle));
	}

	public void OnDrawGizmos() {
		if (m_path.Count > 1) {
			for (int i = 0; i < m_path.Count - 1; i++) {
				if (m_path[i] != null && m_path[i + 1] != null) {
					Gizmos.DrawLine(m_path[i].position, m_path[i + 1].position);
				}
			}
		}
	}

	protected void RemoveLineRenderer() {
		m_lineRenderer = gameObject.GetComponentInChildren<LineRenderer>();
		if(m_lineRenderer != null) {
			Destroy(m_lineRenderer);
		}
	}
}
