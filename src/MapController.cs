/*
 * Streams an endless vertical track. LoadInstantiateMap places the first two sections. Update then
 * watches the object given to SetInduction, and each time it climbs one more section height, it
 * loads a section on top and destroys the oldest, so the loaded count stays steady. GetObstacleId
 * picks each new section's prefab by walking wave tables from GameDataModule, where each wave is a
 * list of prefab ids used in order. SetInduction also creates a DeathLine for the watched object,
 * and DestroyLocal tears down both that line and this controller.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Spawns map sections stacked upward, one every m_mapHeight units, and keeps them in m_maps in
/// spawn order, so index 0 is always the oldest.
/// </summary>
public class MapController : MonoBehaviour
{
    /// <summary>
    /// Builder this instance.
    /// </summary>
    public static MapController Builder(){
        MapController mapController = new GameObject("MapController").AddComponent<MapController>();
        mapController.transform.position = Vector3.zero;
        return mapController;
    }
    public float m_mapHeight=15.0f;
    public List<GameObject> m_maps = new List<GameObject>(); //map组
    private GameObject m_inductionObj;
    /// <summary>
    /// Number of sections Update has streamed in; the next trigger height is
    /// (m_loadMapCount+1)*m_mapHeight.
    /// </summary>
    private int m_loadMapCount;
    /// <summary>
    /// Total sections ever loaded, which is also the height slot index of the next one.
    /// </summary>
    public int m_count;
    public DeathLine m_deathLine;
    public GameDataModule GetGameDataModule() {
		return DataModuleManager.GetSingleton ().GetDataModule<GameDataModule> (DataNames.GAME);
	}
    void Update(){
        if (m_inductionObj!=null){
            // With height 15 after the two initial loads (m_count 2, m_loadMapCount 0), crossing y
            // 15 loads the section at y 30 and removes the one at y 0, and the next trigger waits
            // for y 30. The m_count test holds only while every load after the initial two came
            // from here, so any other LoadMap call stops further streaming.
            if (m_inductionObj.transform.position.y>=(m_loadMapCount+1)*m_mapHeight && m_count==2+m_loadMapCount){ //玩家移动位置达到某个位置  再加载障碍
                LoadMap();
                m_loadMapCount++;
                RemoveMap();
            }
        }
    }
    public void LoadInstantiateMap(){ //初始化加载出多少个障碍
        LoadMap();
        LoadMap();
    }
    /// <summary>
    /// Update does nothing until this runs; the death line is built for the same object and set
    /// listening.
    /// </summary>
    public void SetInduction(GameObject obj){ //感应物体 
        m_inductionObj = obj;
        m_deathLine = DeathLine.Builder(obj);
        m_deathLine.m_listen = true;
    }

    private LocalModels.Bean.Cannon_wave curCannonWave;   //当前道具波数
	private LocalModels.Bean.Cannon_wave2 curCannonWave2;   //当前道具波数
    int createObstacleNum=0; //记录当前波数创造障碍次数
	int createObstacle2Num=0; //记录当前波数创造障碍次数
    List<string> waveIdList;     //记录当前波数里生成的障碍
	List<string> waveIdList2;     //记录当前波数里生成的障碍
    /// <summary>
    /// Each call consumes one id from the wave tables, so loading a section also advances wave
    /// progress.
    /// </summary>
    public void LoadMap(){ 
	   	int obstacleId=GetObstacleId();
	   	
        // The prefab path is built from the id, e.g. id 3 loads Prefab/Game/Point/map3.
        GameObject obstacle = ResourcesManager.Load<GameObject>("Prefab/Game/Point/map"+obstacleId);  
		GameObject map = GameObject.Instantiate(obstacle);
		// Section n sits at y = n * m_mapHeight, so with a height of 15 the third section (m_count
		// 2) is placed at y 30.
		map.transform.position = new Vector3(0,m_count*m_mapHeight,0);        
        map.transform.parent = this.gameObject.transform;

		// The star effect is parented under the section, so RemoveMap destroying the section takes
		// the effect with it.
		GameObject Starobstacle = ResourcesManager.Load<GameObject>("Prefab/Effect/Effect_star");
		GameObject starobj = GameObject.Instantiate(Starobstacle);
		starobj.transform.position = map.transform.position;        
        starobj.transform.parent = map.transform;

        // Incremented after positioning, so the first section lands at y 0.
        m_count++;
        m_maps.Add(map);
    }

	public  int GetObstacleId(){
		int id=0;
		// Starts the wave2 table at wave 1 and returns its first id.
		if(GetGameDataModule().isReadSimpleWave()&&curCannonWave2==null){
				curCannonWave2=GetGameDataModule().getWave2ById(1);
				waveIdList2=GetGameDataModule().getGroupIdList(curCannonWave2);
				createObstacle2Num++;
				id=int.Parse(waveIdList2[createObstacle2Num-1]);
		}else  if(!GetGameDataModule().isReadSimpleWave()&&curCannonWave2!=null){
			if(createObstacle2Num==waveIdList2.Count){
				createObstacle2Num=0;
			  	int cannonwave2Amount=Singleton<LocalModels.LocalModelManager>.GetSingleton().GetCannon_wave2ModelInstance().GetAllElements().Count;
				if(curCannonWave2.ID+1<=cannonwave2Amount){
		 			curCannonWave2=GetGameDataModule().getWave2ById(curCannonWave2.ID+1);
				 	waveIdList2=GetGameDataModule().getGroupIdList(curCannonWave2);
				}else{
					curCannonWave2=null;
				}
			}
			if(curCannonWave2!=null){
				createObstacle2Num++;
				id=int.Parse(waveIdList2[createObstacle2Num-1]);
			}
		}
		
		if(!GetGameDataModule().isReadSimpleWave()&&curCannonWave2==null){
			if(curCannonWave==null){ //第一次加载 直接加载第一波 并记录
				curCannonWave=GetGameDataModule().getWaveById(1);
				waveIdList=GetGameDataModule().getGroupIdList(curCannonWave);
				createObstacleNum++;
				id=int.Parse(waveIdList[createObstacleNum-1]);
			}else{
				// With a group list of ["3","5"], calls return 3, then 5; on the third call the
				// counter equals the count, resets to 0, and the next wave's first id is returned.
				// int.Parse throws if an entry is not an integer.
				if(createObstacleNum==waveIdList.Count){ //若数量达到要求
					createObstacleNum=0;
					// Past the table's last wave, the last wave repeats.
					curCannonWave=GetGameDataModule().getWaveById(curCannonWave.ID+1   ) ?? curCannonWave;
					waveIdList=GetGameDataModule().getGroupIdList(curCannonWave); //加载下一波数据
				}
				createObstacleNum++;
				id=int.Parse(waveIdList[createObstacleNum-1]);
			}
		}
		
		return id;
	}

    /// <summary>
    /// The oldest section is at index 0; on an empty list the index throws.
    /// </summary>
    public void RemoveMap(){ //清除视角外的
        Destroy(m_maps[0]);
        m_maps.RemoveAt(0);
    }
    public void DestroyLocal(){ 
        // Skipped when SetInduction never ran.
        if (m_deathLine){
            m_deathLine.DestroyLocal();
        }
        Destroy(this.gameObject); 
    }

    public GameObject GetFirstCannon() {
        return GameObject.Find("Fristcannon");
    } 
}
