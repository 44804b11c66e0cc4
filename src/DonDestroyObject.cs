/*
 * Only the first object using this script persists across scene loads; later ones are destroyed.
 */
using UnityEngine;

public class DonDestroyObject : MonoBehaviour {

	private static bool created = false;

	void Awake () {
		if(!created) {
			created = true;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}
}
