/*
 * Shows the currently selected car body under a parent object, on Start and on every later
 * SpawnBody call. Each time, the previous body is destroyed and the prefab at index
 * GameManager.ChrNum in mainBodys is instantiated. The new body is placed at a fixed local offset
 * and scale and given a spinning AutoRotation.
 */
using UnityEngine;

public class MainBodySpawnManager : MonoBehaviour
{
	private static MainBodySpawnManager Instance;
	GameManager _GameMng;

	public Transform[] mainBodys;
	public GameObject currentBody;
	public GameObject parent;

	Vector3 newPos = new Vector3(0f,0f,-250f);
	Vector3 Scale = new Vector3 (60f,60f,60f);


	public static MainBodySpawnManager MBInstance
	{
		get{ return Instance; }
	}

	void Start() {
		Instance = GetComponent<MainBodySpawnManager> ();
		_GameMng = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		SpawnBody();
	}

	public void SpawnBody(){

		if (currentBody != null) {
			Destroy (currentBody.gameObject);
		}

		// ChrNum must be a valid index into mainBodys.
		Transform newBody = Instantiate(mainBodys[_GameMng.ChrNum].gameObject.transform, parent.gameObject.transform.position, Quaternion.identity); //다음 바디 가져오기
		newBody.gameObject.transform.parent = parent.gameObject.transform;
		newBody.gameObject.layer = 4;
		currentBody = newBody.gameObject;
		newBody.transform.localPosition = newPos;
		newBody.transform.localScale = Scale;
		newBody.gameObject.AddComponent<AutoRotation> ().yy = 100f;

	}


}
