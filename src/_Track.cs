using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class _Track : MonoBehaviour
{

	public enum rot
	{
		straight,
		left,
		right,
		back
	}

	public Transform _endAttachPoint;

	public Transform[] coinPositions;

	public List<Transform> myCoinLists;

	private Animator ani;

	public rot myRotValue;

	// Start is called before the first frame update
	void Start()
	{
		ani = GetComponent<Animator>();
	}

	public void OnTrackSpawn()
	{
		ani.Play("TrackSpawn");
	}

	public void OnTrackDeSpawn()
	{
		ani.Play("TrackDespawn");
	}

	public void Destroy()
	{
		Destroy(transform.gameObject);
	}
}


#if UNITY_EDITOR
[CustomEditor(typeof(_Track))]
[CanEditMultipleObjects]
public class _TrackEditor : Editor
{
	public override void OnInspectorGUI() // 커스텀한 인스펙터 창을 그리는 함수
	{
		serializedObject.Update(); // 직렬화된 객체의 갱신(Inspector 창 갱신)
		this.DrawDefaultInspector(); // Inspector 창의 Default를 그대로 출력

		if (GUILayout.Button("Update Coin Position"))
		{
			foreach (_Track track in targets)
			{
				// Recorded for undo and marked dirty, so the rebuilt list is saved with the scene or prefab.
				Undo.RecordObject(track, "Update Coin Position");
				track.myCoinLists.Clear();
				for (int i = 0; i < track.coinPositions.Length; i++)
				{
					track.myCoinLists.Add(track.coinPositions[i]);
				}
				EditorUtility.SetDirty(track);
			}
		}
	}
}
#endif
