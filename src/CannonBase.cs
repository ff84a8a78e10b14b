/*
 * Base behaviour for a cannon whose state drives collision listening, animation, sound and, in
 * STARUP mode, a bomb countdown. Awake resets the barrel and finds the child Animator. It wraps
 * the child collider in a CollisionRegister whose callback dispatches SWITCH_CANNON with this
 * cannon. It then enters UNLOAD and saves the animator speed. SwitchCannonType routes to OnUnLoad,
 * OnLoad or OnEmission. Loading can start the timed chain BeforBombShrink, then BombShink, which
 * ends the game; emission cancels that chain through clear. Subclasses supply the barrel pose and
 * angle.
 */
using System.Collections;
using UnityEngine;

public abstract class CannonBase:MonoBehaviour {
    protected CollisionRegister m_collisionRegister;
    protected Animator m_animator;
    /// <summary>
    /// With this zero default, AxialEuler returns the given rotation unchanged.
    /// </summary>
    protected Vector3 m_axial = new Vector3 (0f, 0f, 0f);

    public Animator GetAnimator
    {
	    get { return m_animator; }
    }
    [SerializeField]
    public CannonType m_cannonType;
    public GameObject m_barrel;
    public bool m_automatically = true;

    protected virtual void Awake () {
		ResetToBeginning ();
		m_animator = gameObject.GetComponentInChildren<Animator> ();
		var collider = GetComponentInChildren<Collider> ();
		if (collider) {
			m_collisionRegister = CollisionRegister.Builder (collider.gameObject);
			m_collisionRegister.m_callBackCollision = OnCollisionRegister;
		} else {
			Debug.LogError (gameObject.name + " collider is null");
		}
		if (m_automatically) {
			Play ();
		}
        SwitchCannonType(CannonType.UNLOAD);
        // The speed is saved after the state switch so that BombShink and clear can restore it
        // after the bomb chain sets it to 2 and then 3.
        m_animatorSpeed = m_animator.speed;
    }

    public void SwitchCannonType(CannonType cannonType)
    {
        m_cannonType = cannonType;
        switch (cannonType)
        {
            case CannonType.UNLOAD:
                OnUnLoad();
                break;
            case CannonType.LOAD:
                OnLoad();
                break;
            case CannonType.EMISSION:
                OnEmission();
                break;
        }

    }

    /// <summary>
    /// Selects the charged animations ("xuli", "xulifashe") instead of the normal load and fire
    /// animations.
    /// </summary>
    public void SetStorageCapacity(bool storageCapacity)
    {
	    m_storageCapacity = storageCapacity;
    }
    protected virtual void OnUnLoad()
    {
        m_collisionRegister.IsListen = true;
    }
    /// <summary>
    /// Listening is turned off while the cannon is loaded, so its collider cannot trigger another
    /// switch.
    /// </summary>
    protected virtual void OnLoad()
    {
	    m_collisionRegister.IsListen = false;
	    if (m_storageCapacity)
	    {
		    PlayAnimation("xuli");
	    }
	    else
	    {
		    PlayAnimation("load");
	    }
	    GameController gameController = Singleton<GameApp>.GetSingleton().GetState<GameState>(StateNames.GAME).GetGameController;
	    if (gameController.m_gameType == GameType.STARUP)
	    {
		    BombCountDown();
	    }
    }
    /// <summary>
    /// clear runs first, so a pending bomb countdown is cancelled and the animator speed is
    /// restored before firing.
    /// </summary>
    protected virtual void OnEmission()
    {
        clear();
		m_collisionRegister.IsListen = false;
		// Listening resumes 0.1 s later, not at the moment of firing.
		StartCoroutine(WaitEmission());
		if (m_storageCapacity)
		{
			PlayAnimation("xulifashe");
		}
		else
		{
			PlayAnimation("emmision");
		}
		CreateGunMuzzleEffect();
	    // Random.Range with int bounds excludes the upper bound, so the index is 0, 1 or 2.
	    // Because the last two paths are equal, the second sound plays two times in three.
	    string[] pathName = new string[3] {"Pack/Music/paofashe1", "Pack/Music/paofashe2", "Pack/Music/paofashe2"};
	    int number = Random.Range(0, pathName.Length);
	    AudioPlayer.Builder().PlayAudio(pathName[number],0.3f);
    }

    IEnumerator WaitEmission () {
		yield return new WaitForSeconds (0.1f);
		m_collisionRegister.IsListen = true;
	}
	public void PlayAnimation( string animationName ) {
        if (m_animator == null)
        {
		    return;
		}
		m_animator.Play (animationName, 0, 0);
	}

	public abstract void Play ();
    public abstract void Stop();
    public abstract void ResetToBeginning();
    public abstract float GetCurrentAngle();

	protected virtual void OnCollisionRegister (Collision collision) {
		Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.SWITCH_CANNON,this));
	}

	public Quaternion AxialEuler (Quaternion rotation) {
		return rotation * Quaternion.Euler (m_axial);
	}

    public void DestroyLocal () {
        Destroy (gameObject);
	}
	/// <summary>
	/// Invoke finds the method by its name string, so renaming BeforBombShrink, BombShink or
	/// changeAnimatorSpeed breaks these timers and the cancels in clear.
	/// </summary>
	public  void BombCountDown()
	{
		Invoke("BeforBombShrink",GetGameDataModule().getConfigData().beforBombShrinkTime);
	}

	public GameDataModule GetGameDataModule()
	{
		return Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
	}
	private GameObject BombEffect;
	/// <summary>
	/// Attaches a warning effect to the barrel and plays "Bomb" at speed 2, then speed 3 after 1 s.
	/// The explosion follows after the configured bombShrinkTime.
	/// </summary>
	public void BeforBombShrink()
	{
		BombEffect= Instantiate(ResourcesManager.Load<GameObject>("Prefab/Effect/Effect_dapao"));
		BombEffect.transform.parent = m_barrel.transform;
		BombEffect.transform.localPosition=new Vector3(0,0,-1);
		BombEffect.transform.localRotation=Quaternion.identity;
		m_animator.speed = 2;
		PlayAnimation("Bomb");
		Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.BOMB,2.0f));
		Invoke("changeAnimatorSpeed", 1f);
		Invoke("BombShink",GetGameDataModule().getConfigData().bombShrinkTime);
		CancelInvoke("BeforBombShrink");
	}
	protected void CreateGunMuzzleEffect()
	{
		GameObject gunMuzzle = Instantiate(ResourcesManager.Load<GameObject>("Prefab/Effect/Effect_paokou"));
		gunMuzzle.transform.position = m_barrel.transform.TransformPoint(0,0.8f,0);
		gunMuzzle.transform.rotation = m_barrel.transform.rotation;
		gunMuzzle.transform.parent = transform;
	}
	/// <summary>
	/// Swaps the warning effect for an explosion parented to the cannon, restores the saved speed,
	/// hides the barrel and dispatches game over with a delayed-over reason.
	/// </summary>
	public void BombShink()
	{
		if (BombEffect != null)
		{
			Destroy(BombEffect);
		}
		m_animator.speed = m_animatorSpeed;
		BombEffect= Instantiate(ResourcesManager.Load<GameObject>("Prefab/Effect/Effect_baozha"));
		BombEffect.transform.parent = gameObject.transform;
		BombEffect.transform.localPosition=new Vector3(0,0,-1);
		BombEffect.transform.localRotation=Quaternion.identity;
        m_barrel.SetActive(false);
		Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.GAME, GameType.OVER));
		Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.GAMEOVER, OverType.DELAY_OVER));
		CancelInvoke("BombShink");
	}
	public void changeAnimatorSpeed()
	{
		m_animator.speed = 3;
	}


	/// <summary>
	/// Undoes anything the bomb chain may have started: the effect, the three pending invokes and
	/// the raised animator speed.
	/// </summary>
	private void clear()
	{
		if (BombEffect != null)
		{
			Destroy(BombEffect);
		}
		if (IsInvoking("BeforBombShrink"))
		{
			CancelInvoke("BeforBombShrink");
		}
		if (IsInvoking("BombShink"))
		{
			CancelInvoke("BombShink");
		}

		if (m_animator != null)
		{
			m_animator.speed = m_animatorSpeed;
		}

		if (IsInvoking("changeAnimatorSpeed"))
		{
			CancelInvoke("changeAnimatorSpeed");
		}
	}
	
	private float m_animatorSpeed;
	private bool m_storageCapacity;
}
