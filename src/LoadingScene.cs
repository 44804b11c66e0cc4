/*
 * Waits three seconds of scaled time after start, then switches to the Main scene.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(3);
		SceneChangeManager.SceneInstance.ChangeScene ("Main");
	}
}
