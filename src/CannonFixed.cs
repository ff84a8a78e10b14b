/*
 * A cannon whose barrel stays at m_angle, turned clockwise about Z; collisions do only the base
 * switch.
 */
using UnityEngine;

public class CannonFixed : CannonBase {

	public float m_angle = 45;

	public override void Play () {
		ResetToBeginning ();
	}

	public override void Stop () {
		ResetToBeginning ();
	}

	public override void ResetToBeginning () {
		if (m_barrel!=null)
		{
			m_barrel.transform.rotation = AxialEuler (Quaternion.Euler (0, 0, -m_angle));
        }
    }
	public override float GetCurrentAngle(){
		return m_angle;
	}

	protected override void OnCollisionRegister (Collision collision) {
		base.OnCollisionRegister (collision);
	}
}
