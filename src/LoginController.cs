/*
 * Login-side event observer that Builder spawns on its own GameObject; it handles no events, and
 * DestroyLocal removes it.
 */
using UnityEngine;

public class LoginController : MonoBehaviour,EventObserver
{

    public static LoginController Builder()
	{
		return new GameObject ("LoginController").AddComponent<LoginController>();
	}

    public void HandleEvent(EventObject eventObject)
	{
		switch (eventObject.m_eventId) 
		{
		}
	}

    public void DestroyLocal()
	{
		Destroy (this.gameObject);
	}
}
