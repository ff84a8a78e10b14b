/*
 * A line that rises from below and ends the game when it reaches a tracked object. Builder spawns
 * the trackline prefab at y -7.5 and attaches this component; nothing moves until m_listen is set.
 * Each frame it climbs by deltaTime times the DeadlineSpeed of the current rush row. Once the
 * total climb passes that row's Distance it moves to the next row id. When it reaches the object's
 * height it dispatches game over and stops listening.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DeathLine:MonoBehaviour {
	private GameObject m_inductionObj;
	public  bool m_listen;
	public float m_speed = 2;

	private float m_distance=0;
	private global::LocalModels.Bean.Cannon_rush curRushData = null;

    public static DeathLine Builder (GameObject inductionObj) {

	    GameObject goLine = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Game/Other/trackline"),
		    new Vector3(0f, -7.5f, 0f),Quaternion.identity);
	    DeathLine deathLine = goLine.AddComponent<DeathLine>();
        deathLine.m_inductionObj = inductionObj;
        return deathLine;
    }
    public GameDataModule GetGameDataModule()
    {
	    return Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
    }

    private void Update () {
		if (!m_listen) {
			return;
		}

		// m_distance is never reset, so each row's Distance acts as a total threshold, and at most
		// one row is advanced per frame.
		if (curRushData == null)
		{
			curRushData = GetGameDataModule().GetRushDataById(1);
		}
		else if(m_distance>curRushData.Distance)
		{
			curRushData = GetGameDataModule().GetRushDataById(curRushData.ID + 1);
		}

		m_speed = curRushData.DeadlineSpeed;
		float distance = Time.deltaTime * m_speed;
		m_distance += distance;
		transform.Translate (0, distance, 0);
		if (transform.position.y >= m_inductionObj.transform.position.y) {
			Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.GAME, GameType.OVER));
			m_listen = false;
		}
	}
	public void DestroyLocal () {
        Destroy (gameObject);
	}
}
