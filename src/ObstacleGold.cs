/*
 * A crushable coin: on a hit it stops and hides itself the same way as the box, then raises the
 * gold and star totals by one through events. It also shows a floating score, plays a sound, and
 * destroys itself after two seconds.
 */
using UnityEngine;

public class ObstacleGold : ObstacleBase
{
    private Collider[] m_colliders;
    private Renderer[] m_renderers;
    void Awake()
    {
        m_IsCanCrushed = true;
        m_colliders = gameObject.GetComponentsInChildren<Collider>();
        m_renderers = gameObject.GetComponentsInChildren<Renderer>();
	}
    public override void OnCollisionRegister(Collision collision)
    {
        Pause();

        SetCollidersEnabled(false);
        SetRenderersEnabled(false);

        GameObject effectObj = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/Effect/Effect_jinbi"));
        effectObj.transform.position = gameObject.transform.position + new Vector3(0, 0, -1);
        effectObj.transform.parent = gameObject.transform;

        int addGoldNum = 1;
        // Events carry new totals, not increments: a GoldCount of 7 dispatches 8, and the star
        // count rises by the same addGoldNum.
        int totalGold = DataModuleManager.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME).GoldCount + addGoldNum;
        EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.ADD_GOLD, totalGold));

       int totalStar = DataModuleManager.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME).StarCount + addGoldNum;
       EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.ADD_STAR, totalStar));


        // The floating score is anchored to m_obstacleObject and shows the text "1".
        EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventID.INSTANTIATE_WAFTING_SCORE, new WaftingScoreData(m_obstacleObject, addGoldNum.ToString())));
		AudioPlayer.Builder ().PlayAudio ("Pack/Music/jinbi1",4);
        DestroyLocal(2);
    }
    public void SetCollidersEnabled(bool enabled)
    {
        for (int i = 0; i < m_colliders.Length; i++)
        {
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
} 
