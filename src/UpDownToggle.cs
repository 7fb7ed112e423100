using UnityEngine;
using UnityEngine.UI;
using System;

public class UpDownToggle : MonoBehaviour
{
	[SerializeField] private Image		Image_Up;
	[SerializeField] private Image		Image_Down;
	private bool		Toogle_Status;

	public Action<bool>		Click_Toggle;

	public void 	Set_Toggle(bool status)
	{
		// Stores the inverse so Btn_Click flips it back to status, reusing its image swap and
		// callback.
		Toogle_Status = !status;
		Btn_Click ();
	}

	public void		Btn_Click()
	{
		// True shows Image_Up and hides Image_Down; false does the opposite.
		Toogle_Status = !Toogle_Status;

		Image_Up.gameObject.SetActive (Toogle_Status);
		Image_Down.gameObject.SetActive (!Toogle_Status);

		// Click_Toggle must be set before any click or Set_Toggle, or this line throws a
		// NullReferenceException.
		Click_Toggle (Toogle_Status);
	}
}
