using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stage's field: its bumpers (walls, flipper, gimmicks) are its children; it holds the path the waiting ball
/// rides, the drift paths a drift shot follows, and where the monsters stand.
/// </summary>
public class StageMapController : MonoBehaviour
{
	[SerializeField]
	private EdgeCollider2D _ballPath;
	[SerializeField]
	private List<DriftPath> _driftPaths = new List<DriftPath>();
	[SerializeField]
	private Transform _monsterRoot;

	public EdgeCollider2D BallPath { get { return _ballPath; } }
	public Transform MonsterRoot { get { return _monsterRoot; } }

	/// <summary>
	/// Moves localPos by step along the drift path of a side toward its point index (-1: puts it on the path's
	/// first point); gives the point it heads for next, or -1 when the path is done or there is none.
	/// </summary>
	public int GetDriftPathTargetIndex(bool isLeft, int index, ref Vector3 localPos, float step)
	{
		DriftPath path = _driftPaths.Find(p => p.IsLeftSide == isLeft);
		if (path == null || path.Path.Count == 0)
			return -1;
		Vector3 origin = path.transform.localPosition;
		if (index < 0)
		{
			localPos = origin + path.Path[0];
			return path.Path.Count > 1 ? 1 : -1;
		}
		for (; index < path.Path.Count; index++)
		{
			Vector3 toTarget = origin + path.Path[index] - localPos;
			if (toTarget.magnitude > step)
			{
				localPos += toTarget.normalized * step;
				return index;
			}
			step -= toTarget.magnitude;
			localPos = origin + path.Path[index];
		}
		return -1;
	}
}
