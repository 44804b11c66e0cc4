/*
 * Turns the object about its local axes at xx, yy and zz degrees per second.
 */
using UnityEngine;
using System.Collections;

public class AutoRotation : MonoBehaviour {

	public float xx = 0;
	public float yy = 0;
	public float zz = 0;
	
	void OnEnable () {
	
		StartCoroutine (fixedupdate ());
	
	}
	IEnumerator fixedupdate()
	{
		while (true)
		{
			transform.Rotate (xx * Time.deltaTime, yy * Time.deltaTime, zz * Time.deltaTime);
			// Steps once per physics tick instead of once per frame.
			yield return new WaitForFixedUpdate();
		}

		
		
	}
}
