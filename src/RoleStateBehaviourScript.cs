/*
 * Shows one role on the home screen together with its lock state. setDataId must run first: it
 * binds the id, caches the child Animator and stores the gift row. UpdateData works out the state
 * from the unlocked id list and the star count. SwitchState then applies the visuals: idle with
 * the ice removed when unlocked, and an ice block for either locked state. SelectedRole plays a
 * pose or idle animation and dispatches a home event, chosen by the state, that carries the gift
 * row.
 */
using LocalModels.Bean;
using UnityEngine;


/// <summary>
/// DEFAULT is the starting value; UpdateData never assigns it, and SelectedRole treats it like
/// UNLOCKED.
/// </summary>
public enum RoleLockType
{
    DEFAULT = 0,
    UNLOCKED,
    CANNOT_UNLOCK,
    CAN_UNLOCK
}

public class RoleStateBehaviourScript : MonoBehaviour
{

    public RoleLockType m_roleLockType;

    public int m_roleId;

    private Animator m_animator;

    /// <summary>
    /// The cached row is the payload of every selection event.
    /// </summary>
    private Gift_Sheet1 gift;

    public GameDataModule GetGameDataModule()
    {
	    return Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
    }
    public void UpdateData()
    {
        // Role 1 is skipped, so it keeps whatever state it already has, DEFAULT unless SwitchState
        // is called elsewhere.
        if (m_roleId==1)
        {
        	return;            
        }
        LocalModels.Bean.Gift_Sheet1 giftsheet1 = GetGameDataModule().GetGiftDataById(m_roleId);

        // The unlocked list is checked first, so an unlocked role stays unlocked whatever the
        // stars. Otherwise, NeedStar 10 with StarCount 10 gives CAN_UNLOCK, because the test is
        // <=.
        if (GetGameDataModule().GetRoleUnlockIdList.Contains(m_roleId))
        {
            SwitchState(RoleLockType.UNLOCKED);
        }
        else if (giftsheet1.NeedStar<= GetGameDataModule().StarCount)
        {
            SwitchState(RoleLockType.CAN_UNLOCK);
        }
        else
        {
            SwitchState(RoleLockType.CANNOT_UNLOCK);
        }
    }

    public void setDataId(int id)
    {
        m_animator = gameObject.GetComponentInChildren<Animator>();
        m_roleId = id;
        gift = GetGameDataModule().GetGiftDataById(id);
    }


    private void PlayAnimation(string animationName)
    {
        if (m_animator == null)
        {
            return;
        }
        m_animator.Play(animationName, 0, 0);
    }

    private GameObject m_ice;
    public void SwitchState(RoleLockType locktype)
    {
        m_roleLockType = locktype;
        switch (locktype)
        {
            case RoleLockType.UNLOCKED:
                PlayAnimation("idle");
                DestroyIceGameobject();
                break;
            case RoleLockType.CANNOT_UNLOCK:
                CreateIceGameobject();
                break;
            case RoleLockType.CAN_UNLOCK:
                CreateIceGameobject();
                break;
        }
    }
    /// <summary>
    /// UNLOCKED selects a usable role, CAN_UNLOCK offers to unlock it and LOCKED reports too few
    /// stars. Each carries the gift row.
    /// </summary>
    public void SelectedRole()
    {
        // DEFAULT and UNLOCKED take the same path.
        if (m_roleLockType == RoleLockType.CAN_UNLOCK)
        {
            PlayAnimation("pose");
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventType.HOME_HANDLE_ROLE_LOCK_CAN_UNLOCK, gift));
        }
        else if (m_roleLockType == RoleLockType.DEFAULT)
        {
            PlayAnimation("idle");
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventType.HOME_HANDLE_ROLE_LOCK_UNLOCKED, gift));
        }
        else if (m_roleLockType == RoleLockType.UNLOCKED)
        {
            PlayAnimation("idle");
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventType.HOME_HANDLE_ROLE_LOCK_UNLOCKED, gift));
        }
        else if (m_roleLockType == RoleLockType.CANNOT_UNLOCK)
        {
            PlayAnimation("pose");
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventType.HOME_HANDLE_ROLE_LOCK_LOCKED, gift));
        }
    }
    /// <summary>
    /// Returns the role to its pose, whatever its lock state.
    /// </summary>
    public void UnSelectedHandler()
    {
        PlayAnimation("pose");

    }
    /// <summary>
    /// Only one ice block exists per role. It is parented to the role's parent, so it sits beside
    /// the role in the hierarchy, 0.45 up.
    /// </summary>
    private void CreateIceGameobject()
    {
        if (m_ice == null)
        {
            m_ice = Instantiate(ResourcesManager.Load<GameObject>("Prefab/Game/Other/ice"));
            m_ice.transform.parent = gameObject.transform.parent;
            m_ice.transform.localPosition=new Vector3(0f,0.45f,0f);
            m_ice.transform.localScale=Vector3.one;
        }
    }

    /// <summary>
    /// m_ice is not nulled here. Unity's null comparison treats it as null once destruction
    /// completes at frame end, and after that a later lock creates a fresh block.
    /// </summary>
    private void DestroyIceGameobject()
    {
        if (m_ice!=null)
        {
            Destroy(m_ice);
        }
    }


    private GameObject m_iceBombEffect;
    /// <summary>
    /// Any earlier effect is destroyed first, so each role keeps at most one. The new effect goes
    /// at the same spot as the ice.
    /// </summary>
    public void IceBombEffect()
    {
        if (m_iceBombEffect != null)
        {
            Destroy(m_iceBombEffect);
        }

        m_iceBombEffect = Instantiate(ResourcesManager.Load<GameObject>("Prefab/Effect/Effect_iceboob"));
        m_iceBombEffect.transform.parent = gameObject.transform.parent;
        m_iceBombEffect.transform.localPosition=new Vector3(0,0.45f,0f);
        m_iceBombEffect.transform.localScale=Vector3.one;
    }
}
