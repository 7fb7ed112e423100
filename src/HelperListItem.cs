using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the helper list: a friend, their leading ball and what choosing them gives; a tap chooses them.
/// </summary>
public class HelperListItem : BaseListItem
{
	[SerializeField]
	private Text _nameLabel;
	[SerializeField]
	private Text _levelLabel;
	[SerializeField]
	private Text _ballLabel;
	[SerializeField]
	private Text _pointLabel;

	private ulong _uid;
	private Action<ulong> _onClick;

	public void Set(ulong uid, int leaderLevel, string userName, int userLevel, int attack, int defence, TimeSpan coolTime, int point, Action<ulong> onClick)
	{
		_uid = uid;
		_onClick = onClick;
		_nameLabel.text = userName;
		_levelLabel.text = string.Format("Lv.{0}", userLevel);
		_ballLabel.text = string.Format("Lv.{0} {1}/{2}", leaderLevel, attack, defence);
		_pointLabel.text = coolTime > TimeSpan.Zero ? coolTime.ToString() : point.ToString();
	}

	public void OnClickItem()
	{
		Util.Invoke(_onClick, _uid);
	}
}
