/*
 * Moves m_cannon along the m_path points in an iTween linear ping-pong loop while the barrel holds
 * the fixed angle m_angle. Play starts the tween once and caches its component, then re-enables it
 * on later calls; Stop disables it. ResetToBeginning aims the barrel and places the cannon at the
 * first path point.
 */
using UnityEngine;
using System.Collections.Generic;

public class CannonMobile : CannonBase {

	public GameObject m_cannon;											//<!炮台

	[HideInInspector]public iTween m_itween;							//<!缓动组件,用于移动炮台
	public float m_angle;												//<!静态角度即可

	public float m_speed = 10f;											//<!速度

	public List<Transform> m_path = new List<Transform>();				//<!路径

	public override void Play() {
		if (m_itween != null) {
			m_itween.enabled = true;
		} else {
			if (m_cannon != null) {
				iTween.MoveTo(m_cannon, iTween.Hash(
					"path", m_path.ToArray(), 
					"speed", m_speed, 
					"movetopath", true, 
					"easetype", iTween.EaseType.linear,
					"looptype", iTween.LoopType.pingPong));
			}
			m_itween = m_cannon.GetComponent<iTween>();
		}
	}

	public override void Stop() {
		if (m_itween != null) {
			m_itween.enabled = false;
		}
	}

	public override void ResetToBeginning() {
		if(m_cannon) {
			m_barrel.transform.rotation = AxialEuler(Quaternion.Euler(0f,0f,-m_angle));
			if (m_path.Count > 0) {
				m_cannon.transform.position = m_path[0].transform.position;
			}
		} else {
			Debug.LogError("cannon is null!");
		}
	}

	public override float GetCurrentAngle() {
		return m_angle;
	}

	protected override void OnCollisionRegister(Collision collision) {
		base.OnCollisionRegister(collision);
	}

	/// <summary>
	/// Editor gizmo lines join each pair of consecutive path points, skipping any segment with a
	/// null end.
	/// </summary>
	public void OnDrawGizmos() {
		if (m_path.Count > 1) {
			for (int i = 0; i < m_path.Count - 1; i++) {
				if(m_path[i] != null && m_path[i + 1] != null) {
					Gizmos.DrawLine(m_path[i].position, m_path[i + 1].position);
				}
			}
		}
	}
}
