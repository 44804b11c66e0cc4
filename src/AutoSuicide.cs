/*
 * Returns the object to the EZ_Pooling pool deadTime seconds after it is spawned.
 */
using UnityEngine;
using System.Collections;

public class AutoSuicide : MonoBehaviour {

	public float deadTime = 0;
	void OnSpawned () {
	
		StartCoroutine (despawnCoroutine ());
	}

	IEnumerator despawnCoroutine()
	{
		yield return new WaitForSeconds (deadTime);

		EZ_Pooling.EZ_PoolManager.Despawn (transform);
	}
}
