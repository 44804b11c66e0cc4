/*
 * Stores one of four myRot values, set per checkpoint.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

	public enum myRot
	{
		Staright,
		Left,
		Right,
		Back,
	}

	public myRot myrot;
	Quaternion qua;
	float Yoffset = 0;
}
