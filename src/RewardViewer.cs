/*
 * Shows one reward count. Set turns on the icon and count label and writes the number, and Clear
 * hides both while leaving the background image untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardViewer : MonoBehaviour
{
    [SerializeField]
    private Image _back;

	[SerializeField]
	private Image _icon;
	
	[SerializeField]
	private Text _countLabel;
	
	public void Set(int count)
	{
		_icon.gameObject.SetActive(true);
		_countLabel.gameObject.SetActive(true);
		_countLabel.text = string.Format("{0}", count);
	}

	public void Clear()
	{
		_icon.gameObject.SetActive(false);
		_countLabel.gameObject.SetActive(false);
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
