/*
 * Starts an analytics session on wake, stops it at quit, and keeps one instance alive across scene
 * loads.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{

	public GoogleAnalyticsV3 googleAnalytics;

	private static bool Spawned;

	void Awake()
	{
		googleAnalytics.StartSession ();
	}

	void Start()
	{
		// The static flag lets only the first instance persist; any later copy destroys itself.
		if (!Spawned) 
		{
			DontDestroyOnLoad(gameObject);
			Spawned = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnApplicationQuit()
	{
		googleAnalytics.StopSession ();
	}
}
