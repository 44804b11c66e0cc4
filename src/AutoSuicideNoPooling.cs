/*
 * Destroys the object deadTime seconds after it is enabled, without pooling.
 */
using UnityEngine;

public class AutoSuicideNoPooling : MonoBehaviour {
	public float deadTime = 0;

	void OnEnable () {
		Destroy(gameObject, deadTime);
	}
}
