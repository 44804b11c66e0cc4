/*
 * Exposes one static Transform that any script can read or assign.
 */
using UnityEngine;

public class CheckPointManager : MonoBehaviour {
    public static Transform checkPoint;

}
