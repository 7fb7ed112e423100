/*
 * Party member viewer that adds a before-and-after level pair: Set writes currentLevel and
 * resultLevel into two labels, for example 4 and 6.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ResultPartyMemberViewer : PartyMemberViewer
{
	[SerializeField]
	private Text _currentLevelLabel;
	
	[SerializeField]
	private Text _resultLevelLabel;
	
	public void Set(int monsterId, int currentLevel, int resultLevel)
	{
		_currentLevelLabel.text = string.Format("{0}", currentLevel);
		_resultLevelLabel.text = string.Format("{0}", resultLevel);
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

}
