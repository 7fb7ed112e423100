using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 표류 할 때 쓰는 패스
/// </summary>
public class DriftPath : MonoBehaviour
{
	// 왼쪽 사이드 (몇 라운드 인지 구분하는 것임)
	public bool IsLeftSide = true;

	public List<Vector3> Path = new List<Vector3>();

	public Vector3 Position { get { return transform.position; } }

	void OnDrawGizmosSelected()
	{
		// Needs at least two points to draw a segment.
		if (Path.Count <= 1)
			return;

		Gizmos.color = Color.red;

		for(int i=0; i< Path.Count-1; i++)
			Gizmos.DrawLine(transform.position + Path[i], transform.position + Path[i+1]);
	}
}
