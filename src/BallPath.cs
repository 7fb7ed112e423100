/*
 * Moves a point along a polyline taken from an EdgeCollider2D, keeping only vertices within
 * ±_limitWidth in x. SetPath loads the vertices and their bounds. Play snaps a start position onto
 * the line and picks a direction. Update then advances x each frame, re-projects it onto the line
 * and bounces at either end.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallPath : MonoBehaviour
{
	[SerializeField] public float _speed = 8.5f;
	/// <summary>
	/// Lower bound of the speed factor computed in Update.
	/// </summary>
	[SerializeField] public float _limitAccel = 1.0f;
	[SerializeField] public float _limitWidth = 3.0f;

	EdgeCollider2D _edgeCollider;
	List<Vector2> _pathPoints = new List<Vector2>();
	Vector2 _currentPos;
	/// <summary>
	/// Travel direction: +1 moves toward higher x, -1 toward lower x.
	/// </summary>
	float _vec;
	float _left  = 2000000.0f;
	float _right = -2000000.0f;
	float _high  = -1000000.0f;
	float _low   = 1000000.0f;
	float _height;
	bool _isRun = false;

	/// <summary>
	/// Needs at least one loaded point. If the x velocity is under 0.01, the point heads toward the
	/// centre, so a start at x = 2 gets direction -1.
	/// </summary>
	public Vector3 Play(Vector2 pos, Vector2 velocity)
	{
		_isRun = true;
		_currentPos = GetClosePos(pos, true);

		// 진행 방향을 구함.
		if (Mathf.Abs(velocity.x) < 0.01f)
		{
			_vec = pos.x > 0 ? -1.0f : 1.0f;
		}
		else
		{
			_vec = velocity.x > 0 ? 1.0f : -1.0f;
		}

		return _currentPos;
	}

	/// <summary>
	/// Expects vertices in ascending x order. For points (0,0) and (2,1), x = 1 gives percent 0.5
	/// and the result (1, 0.5) plus the local offset. A vertical segment uses its first point.
	/// </summary>
	Vector2 GetClosePos(Vector2 pos, bool isFirstPos)
	{
		for (int i = 0; i < _pathPoints.Count - 1; ++i)
		{
			if(_pathPoints[i].x <= pos.x)
			{
				if(pos.x <= _pathPoints[i+1].x)
				{
					float percent = _pathPoints[i + 1].x.Equals(_pathPoints[i].x) ? 0.0f :  (pos.x - _pathPoints[i].x) / (_pathPoints[i + 1].x - _pathPoints[i].x);
					return Vector2.Lerp(_pathPoints[i], _pathPoints[i + 1], percent) + (Vector2)transform.localPosition;
				}
			}
		}

		// On the first placement, an out-of-range x snaps to the end on its own side.
		if (isFirstPos)
		{
			return _pathPoints[pos.x > 0 ? _pathPoints.Count - 1 : 0] + (Vector2)transform.localPosition;
		}
		else
		{
			// When a later step overshoots an end, the point snaps to that end and the direction
			// flips, so it bounces.
			if (_vec > 0)
			{
				_vec = -1;
				return _pathPoints[_pathPoints.Count - 1] + (Vector2)transform.localPosition;
			}
			else
			{
				_vec = 1;
				return _pathPoints[0] + (Vector2)transform.localPosition;
			}
		}
	}

	public Vector2 GetPos() { return _currentPos; }
	public float GetDirection() { return _vec; }

	void Awake()
	{
	}

	/// <summary>
	/// A null collider keeps the previous path. The bounds are reset to sentinels before scanning.
	/// </summary>
	public void SetPath(EdgeCollider2D edgeCollider)
	{
		_edgeCollider = edgeCollider;
		if (_edgeCollider != null)
		{
			_pathPoints.Clear();
			_left = 2000000.0f;
			_right = -2000000.0f;
			_high = -1000000.0f;
			_low = 1000000.0f;

			foreach (Vector2 point in _edgeCollider.points)
			{
				if (point.x < -_limitWidth || point.x > _limitWidth)
					continue;
				_pathPoints.Add(new Vector2(point.x, point.y));

				if (_left > point.x)
					_left = point.x;
				if (_right < point.x)
					_right = point.x;

				if (_high < point.y)
					_high = point.y;
				if (_low > point.y)
					_low = point.y;

			}
			_height = _high - _low;
		}
	}

	void Start()
	{
	}

	void Update()
	{
		if (!_isRun)
			return;

		// Lower points move faster, and the speed goes with the square of the factor. With high 2,
		// low 0, a point at y 1 and _limitAccel 0.5, the factor is 0.5, giving 8.5 × 0.25 = 2.125
		// units per second.
		float accel = Mathf.Max((_high - (_currentPos.y - transform.localPosition.y)) / _height, _limitAccel);
		if (InGameManager.Instance.DeltaTime > 0f)
			_currentPos.x += _speed * accel * accel * Time.deltaTime * _vec;
		_currentPos = GetClosePos(_currentPos, false);
	}

	public void Stop()
	{
		_isRun = false;
	}
}
