using UnityEngine;

/// <summary>
/// Runs a stage of play.
/// </summary>
public class InGameManager : MonoBehaviour
{
	public static InGameManager Instance;

	public float DeltaTime
	{
		get { return Time.deltaTime; }
	}

	void Awake()
	{
		Instance = this;
	}
}
