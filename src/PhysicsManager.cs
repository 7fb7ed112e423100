using UnityEngine;

/// <summary>
/// The field's tuning values (set on the view): gravity's direction, how much of its speed a ball keeps after a
/// wall or the flipper, the force under which a ball hitting a monster is pushed on, and how a drag curves a shot:
/// a drag shorter than IgnoreDragLimit gives none, each of DragLevels[1..3] passed adds a step up to CurveVelocity.
/// </summary>
public class PhysicsManager : SingletoneMonobehaviour<PhysicsManager>
{
	public Vector2 NormalizedGravity = Vector2.down;
	public float DropSpeedForWall = 0.9f;
	public float DropSpeedForFlipper = 0.5f;
	public float LimitBreakForce = 1f;
	public float CurveVelocity = 6f;
	public float IgnoreDragLimit = 30f;
	public float[] DragLevels = new float[] { 0f, 60f, 120f, 200f };
}
