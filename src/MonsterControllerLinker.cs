using UnityEngine;

/// <summary>
/// Stands on a part of a monster (a collider of its own) and leads to the monster.
/// </summary>
public class MonsterControllerLinker : MonoBehaviour
{
	public MonsterController MonsterController
	{
		get { return GetComponentInParent<MonsterController>(); }
	}
}
