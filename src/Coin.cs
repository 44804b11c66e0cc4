/*
 * Touching a Player-layer collider adds myCost to GameManager.Gold and despawns the coin; inside a
 * PlayerBody-layer collider it is pulled toward two units above that body.
 */
using UnityEngine;
using CodeStage.AntiCheat;
using UnityEngine.UI;

public class Coin : MonoBehaviour {

	public int myCost = 0;

	public Transform coinParticle;

	public bool isListed = false;

	private Vector3 upPos = new Vector3(0,2,0);

	void OnDespawned()
	{
		isListed = false;
	}



	void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.layer.Equals(LayerMask.NameToLayer("Player")))
		{
			GameManager.Gold += myCost; 
			EZ_Pooling.EZ_PoolManager.Despawn (transform);
		}
	}

	void OnTriggerStay(Collider coll)
	{
		if (coll.gameObject.layer.Equals(LayerMask.NameToLayer("PlayerBody")))
		{
			// Closes a 20×deltaTime share of the gap per call, e.g. 40% with a 0.02 s physics
			// step.
			transform.position = Vector3.Lerp(transform.position, coll.gameObject.transform.position + upPos ,20 * Time.deltaTime);
		}
	}
}
