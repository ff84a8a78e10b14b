using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

/// <summary>
/// Sits on the first cannon before a round: the roles of Gift_Sheet1 stand in a row at the barrel,
/// each in a holder of its own (its ice goes there), and the chosen one is moved onto the cannon.
/// </summary>
public class SelectRoleBehaviourScript : MonoBehaviour
{
    public int m_selectId;
    public float m_space = 2.5f;
    public float m_moveSpeed = 10;
    // A release that moved less than this (world units) is a tap, not a swipe.
    public float m_minMove = 0.5f;

    private GameObject m_roleRow;
    private List<RoleStateBehaviourScript> m_roles = new List<RoleStateBehaviourScript>();
    private int m_selectIndex;

    public GameDataModule GetGameDataModule()
    {
        return Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
    }

    void Start()
    {
        // A first cannon that a later wave brings back during a round gets no role row.
        if (Singleton<GameApp>.GetSingleton().GetState<GameState>(StateNames.GAME).GetGameController.m_gameType != GameType.LOAD)
        {
            return;
        }
        m_roleRow = new GameObject("RoleRow");
        m_roleRow.transform.position = GetFirstCannon().m_barrel.transform.TransformPoint(new Vector3(0, 0.7f, 0));
        m_roleRow.transform.parent = transform;
        int selectIndex = 0;
        foreach (Gift_Sheet1 gift in Singleton<LocalModels.LocalModelManager>.GetSingleton().GetGift_Sheet1ModelInstance().GetAllElements())
        {
            GameObject holder = new GameObject("RoleHolder" + gift.ID);
            holder.transform.parent = m_roleRow.transform;
            holder.transform.localPosition = new Vector3(m_roles.Count * m_space, 0, 0);
            GameObject role = Instantiate(ResourcesManager.Load<GameObject>("Prefab/Game/Role/" + gift.RoleModelName));
            role.transform.parent = holder.transform;
            role.transform.localPosition = Vector3.zero;
            RoleStateBehaviourScript roleState = role.AddComponent<RoleStateBehaviourScript>();
            roleState.setDataId(gift.ID);
            roleState.UpdateData();
            if (gift.ID == GetGameDataModule().LastPlayRoleId)
            {
                selectIndex = m_roles.Count;
            }
            m_roles.Add(roleState);
        }
        Select(selectIndex);
        m_roleRow.transform.localPosition = GetRowPosition();
    }

    void Update()
    {
        if (m_roleRow != null)
        {
            m_roleRow.transform.localPosition = Vector3.Lerp(m_roleRow.transform.localPosition, GetRowPosition(), Time.deltaTime * m_moveSpeed);
        }
    }

    Vector3 GetRowPosition()
    {
        return new Vector3(-m_selectIndex * m_space, m_roleRow.transform.localPosition.y, m_roleRow.transform.localPosition.z);
    }

    void Select(int index)
    {
        m_roles[m_selectIndex].UnSelectedHandler();
        m_selectIndex = index;
        m_selectId = m_roles[index].m_roleId;
        m_roles[index].SelectedRole();
    }

    /// <summary>
    /// A swipe to the right brings the role on the left, a swipe to the left the one on the right.
    /// </summary>
    public void UpdateMove(float deltaX)
    {
        if (m_roles.Count == 0 || Mathf.Abs(deltaX) < m_minMove)
        {
            return;
        }
        int index = Mathf.Clamp(m_selectIndex + (deltaX > 0 ? -1 : 1), 0, m_roles.Count - 1);
        if (index != m_selectIndex)
        {
            Select(index);
        }
    }

    public bool CanPlay()
    {
        if (m_roles.Count == 0)
        {
            return false;
        }
        RoleLockType lockType = m_roles[m_selectIndex].m_roleLockType;
        return lockType == RoleLockType.UNLOCKED || lockType == RoleLockType.DEFAULT;
    }

    /// <summary>
    /// Removes the row before the round; PlayerController.Building makes the chosen role anew.
    /// </summary>
    public void Clear()
    {
        if (m_roleRow != null)
        {
            Destroy(m_roleRow);
        }
        m_roles.Clear();
    }

    public CannonBase GetFirstCannon()
    {
        return GetComponent<CannonBase>();
    }

    public void UpdateUnLock(int id)
    {
        RefreshRoleState();
        RoleStateBehaviourScript roleState = m_roles.Find(r => r.m_roleId == id);
        if (roleState != null)
        {
            roleState.IceBombEffect();
        }
    }

    /// <summary>
    /// The next-day role is the first locked one. It is unlocked as a gift: the stars ResolveRole
    /// takes are given back. It is then chosen.
    /// </summary>
    public void CreateNextDayUnlockRole()
    {
        List<int> unlocked = GetGameDataModule().GetRoleUnlockIdList;
        int index = m_roles.FindIndex(r => !unlocked.Contains(r.m_roleId));
        if (index < 0)
        {
            return;
        }
        int starCount = GetGameDataModule().StarCount;
        GetGameDataModule().ResolveRole(m_roles[index].m_roleId);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventID.ADD_STAR, starCount));
        UpdateUnLock(m_roles[index].m_roleId);
        Select(index);
    }

    /// <summary>
    /// Chooses the first role that the stars can unlock.
    /// </summary>
    public void MatchNextUnlockedPosition()
    {
        int index = m_roles.FindIndex(r => r.m_roleLockType == RoleLockType.CAN_UNLOCK);
        if (index >= 0)
        {
            Select(index);
        }
    }

    /// <summary>
    /// Stars came from the gift: the roles show what they can cost now, and the start view hears
    /// the chosen one's state again.
    /// </summary>
    public void OpenGiftRefreshRoleState()
    {
        RefreshRoleState();
        if (m_roles.Count > 0)
        {
            Select(m_selectIndex);
        }
    }

    void RefreshRoleState()
    {
        foreach (RoleStateBehaviourScript roleState in m_roles)
        {
            roleState.UpdateData();
        }
    }
}
