/*
 * Holds fixed layer indices for ground, coins, spawn points and the end zone.
 */
using UnityEngine;

public class Enums : MonoBehaviour {

	public const int LAYER_GROUND = 8;
	public const int LAYER_COIN = 11;
	public const int LAYER_SPAWNPOINT = 12;
	public const int LAYER_ENDZONE = 15;
}
