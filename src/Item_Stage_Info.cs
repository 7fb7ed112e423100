using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage a party is chosen for: its zone, number and difficulty.
/// </summary>
public class Item_Stage_Info : MonoBehaviour
{
	[SerializeField]
	private Text _zoneLabel;
	[SerializeField]
	private Text _stageLabel;
	[SerializeField]
	private Text _difficultyLabel;

	public void SetStageData(int zoneId, int stageId, int difficultyId)
	{
		string label = string.Empty;
		string name = string.Empty;
		Util.SplitZoneName(zoneId, ref label, ref name);
		_zoneLabel.text = name;
		Util.SplitStageName(stageId, ref label, ref name);
		_stageLabel.text = label;
		_difficultyLabel.text = new string('*', difficultyId);
	}
}
