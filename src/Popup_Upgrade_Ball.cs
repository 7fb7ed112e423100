/*
 * Confirms upgrading or awakening a ball and lists the materials it costs. Open looks up the
 * ball's synthesis entry, spawns one Item_Material row per cost showing the owned and required
 * counts, and picks the message from param[1]. Yes checks each material cost and then the coin
 * price, and reports true only if all of them pass; No and the back key report false. The rows are
 * destroyed when the popup is disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Upgrade_Ball : YesNoPopUp
{
	[SerializeField]
	Transform material_trans;

	[SerializeField]
	Text upgrade_msg;

	List<GameObject> Regist_Obj = new List<GameObject>();


	static_synthesis_item material_info;

	int Upgrade_Type;

	bool material_check = true;

	public override void OnClickYesButton()
	{
		bool check = true;
		// The three cost lists are read in step by index, so they must be the same length; the
		// method returns at the first failed check.
		for (int i = 0; i < material_info.cost_type_list.Count; ++i)
		{
			TypeIdCount cost_param = new TypeIdCount(material_info.cost_type_list[i], material_info.cost_id_list[i], material_info.cost_amount_list[i]);
			check = Util.Cost_Check((COST_TYPE)material_info.cost_type_list[i], cost_param);

			if (!check)
				return;
		}
		check = Util.Cost_Check(COST_TYPE.COIN, material_info.coin_price);
		if (!check)
		{
			return;
		}

		OnClickButton(true);

	}
    

    
	public override void OnClickNoButton()
	{
		OnClickButton(false);
	}

	void OnEnable()
	{
		InputManager.OnClickBackButtonEvent += OnClickNoButton;
	}
	void OnDisable()
	{
		InputManager.OnClickBackButtonEvent -= OnClickNoButton;

		for (int i = 0; i < Regist_Obj.Count; ++i)
		{
			DestroyObject(Regist_Obj[i]);
		}

		Regist_Obj.Clear();

	}

	void OnClickButton(bool istrue)
	{
		Util.Invoke(_onSelectEvent, PopupId, istrue);
	}
	public override void Open(int popupId, object[] param, Action<int, object> onselectEvent)
	{
		base.Open(popupId, param, onselectEvent);
		int Ball_ID = Convert.ToInt32(param[0]);
		material_info = Singletone<DataTableManager>.Instance.synthesis_table_DataTable.GetData(Ball_ID);
		Upgrade_Type = Convert.ToInt32(param[1]);

		for (int i = 0; i < material_info.cost_type_list.Count; ++i)
		{
			MyMaterial get_material = UserDataManager.MaterialInfos.GetData(material_info.cost_id_list[i]);
			bool check = true;
			if (material_info.cost_amount_list[i] > get_material.Victim_Count.Value)
			{
				material_check = check = false;
			}

			string Count = string.Empty;
			// A short count shows the owned number in red, so owning 2 of 5 gives
			// "<color=#ff0000>2</color>/5".
			if (!check)
			{
				Count = string.Format("<color=#ff0000>{0}</color>/{1}", get_material.Victim_Count.Value, material_info.cost_amount_list[i]);
			}
			else
			{
				Count = string.Format("{0}/{1}", get_material.Victim_Count.Value, material_info.cost_amount_list[i]);
			}
			Item_Material material = Item_Material.Create_Item(get_material.Victim_Id.Value, Count, material_trans, Vector3.zero, Vector3.one, true);
			Regist_Obj.Add(material.gameObject);
		}

		// An Upgrade_Type of 2 shows the awaken message and any other value shows the upgrade
		// message, both with the coin price.
		if (Upgrade_Type != 2)
			upgrade_msg.text = string.Format(Util.Dial_Locale(LOCALE_INDEX.start_upgrade), material_info.coin_price);
		else
			upgrade_msg.text = string.Format(Util.Dial_Locale(LOCALE_INDEX.start_awake), material_info.coin_price);
	}

}
