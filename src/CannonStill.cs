/*
 * A fixed-angle cannon that fires by itself: on collision it disables player control and,
 * m_timeEmission seconds later, dispatches a player emission event.
 */
using System.Collections;
using UnityEngine;

public class CannonStill : CannonBase {

	public float m_angle = 45;
	public float m_timeEmission=0.1f;

	public override void Play () {
		ResetToBeginning ();
	}

	public override void Stop () {
		ResetToBeginning ();
	}

	public override void ResetToBeginning () {
		// With m_angle 45, the barrel is rotated -45 degrees about Z and then by the base axial
		// offset.
		m_barrel.transform.rotation = AxialEuler (Quaternion.Euler (0, 0, -m_angle));
	}
	
	public override float GetCurrentAngle(){
		return m_angle;
	}

	protected override void OnCollisionRegister (Collision collision) {
		base.OnCollisionRegister (collision);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.CONTROL_OP, false));

		StartCoroutine (WaitEmission ());
	}

	IEnumerator WaitEmission () {
		yield return new WaitForSeconds (m_timeEmission);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.PLAYER, PlayerType.EMISSION));
   
    }


}
