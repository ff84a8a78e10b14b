using UnityEngine;  //Requires this to work with Unity

public class AutoDestory : MonoBehaviour {
		public float delayTime = 2;

		void Start () {
				// Destroys this object delayTime seconds after Start; the default delay is 2
				// seconds.
				Destroy (gameObject, delayTime);
		}
	
		void Update () {
	
		}
}
