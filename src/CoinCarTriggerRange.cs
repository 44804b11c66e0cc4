/*
 * While GameManager.isCoinCarMode is set, enables the collider and follows playerObj each physics
 * step; otherwise the collider is disabled.
 */
using UnityEngine;

public class CoinCarTriggerRange : MonoBehaviour {

	public GameObject playerObj;
	public BoxCollider coll;



	void FixedUpdate()
	{
	
		if (GameManager.isCoinCarMode)
		{
				if (!coll.enabled)
					coll.enabled = true;
						
			transform.position = playerObj.transform.position;
		}
		else
		{
			coll.enabled = false;
		}
	}
}
