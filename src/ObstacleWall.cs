/*
 * A solid wall that cannot be crushed: any hit reports game over, then the crash cause, through
 * two events.
 */
using UnityEngine;

public class ObstacleWall : ObstacleBase
{
	public void Awake(){
		m_IsCanCrushed = false;
	}
    public override void OnCollisionRegister(Collision collision) {
		EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.GAME_OVER,GameType.OVER));
		EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.OVER_TYPE,OverType.CRASH_OVER));
	}
}
