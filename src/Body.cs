/*
 * Holds a car body's suspension, mount offsets and prefabs, loading the skid trail prefab by
 * skidname.
 */
using UnityEngine;

public class Body : MonoBehaviour {
	
	public Transform mySuspension;
	
	public Vector3 firePos;
	public Vector3 SkidleftPos;
	public Vector3 SkidrightPos;
	public Vector3 boosterLeftPos;
	public Vector3 boosterRightPos;
	
	public GameObject skidTrailPrefab;
	public GameObject bodybody;
	

	
	public string skidname;
	
	void Awake()
	{
		
		// Needs a prefab under Resources/Skids; a missing one leaves skidTrailPrefab null.
		skidTrailPrefab = Resources.Load ("Skids/"+skidname)as GameObject;
		
	
	}
	
}
