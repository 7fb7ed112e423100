/*
 * Two-image toggle: Btn_Click flips the state, shows Image_Up when it is true and Image_Down
 * otherwise, then calls Click_Toggle, which must be assigned before any click. Set_Toggle inverts
 * the state first, so that Btn_Click's flip lands on the requested status.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UpDownToggle : MonoBehaviour
{
	[SerializeField] private Image		Image_Up;
	[SerializeField] private Image		Image_Down;
	private bool		Toggle_Status;

	public Action<bool>		Click_Toggle;

	public void 	Set_Toggle(bool status)
	{
		Toggle_Status = !status;
		Btn_Click ();
	}

	public void		Btn_Click()
	{
		Toggle_Status = !Toggle_Status;

		Image_Up.gameObject.SetActive (Toggle_Status);
		Image_Down.gameObject.SetActive (!Toggle_Status);

		Click_Toggle (Toggle_Status);
	}
}
