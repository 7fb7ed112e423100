/*
 * Shows one upgrade material slot: Set_Data locates its effect objects, loads the material-up
 * entry and prints its bonuses. Clicking a closed slot reports the entry, open level, material id
 * and index to Click_CallBack. Open_Material plays the opening animation; when its
 * EffectController reports the end, Effect_Finish switches the slot to its open effect and shows a
 * popup listing the gained bonuses. is_effect marks the span between those two calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class Item_Upgrade_material : BaseItemFrame
{
    [SerializeField]
    private Text Lb_Material_info;

    private GameObject Effect_Open;
    private GameObject Effect_Close;

    private Animator Effect_Control;

    /// <summary>
    /// Suffix by calc_type: 0 and 1 add nothing, 2 adds "%", 3 adds "/"; any other value is out of
    /// range.
    /// </summary>
    private string[] str_Cal = new string[] { string.Empty, string.Empty ,"%" , "/" };

    private static_materials_up_item material_upInfo;

    public Action<static_materials_up_item, int, int, int> Click_CallBack;

    private int OpenLevel;
    private int material_id;
    private int material_index;

    private bool is_effect;

    public override void Set_Data(object[] item_data)
    {
        // Both effect children and the parent's animator child are looked up by name; if one is
        // missing, FindChild returns null and the access throws.
        Effect_Close = transform.FindChild("prefab_bravering_up_ray").gameObject;
        Effect_Open = transform.FindChild("prefab_bravering_backlight").gameObject;
        Effect_Control = transform.parent.FindChild("prefab_bravering_V_eff").GetComponent<Animator>();

        // item_data layout: [0] material-up table id, [1] material id, [2] slot index, [3] 1 for
        // an open slot, [4] open level, all ints.
        material_upInfo = Singletone<DataTableManager>.Instance.Material_Up_DataTable.GetData((int)item_data[0]);
        material_id = (int)item_data[1];
        material_index = (int)item_data[2];
        OpenLevel = (int)item_data[4];

        Is_Active_Effect(((int)item_data[3] == 1));
        Lb_Material_info.text = Get_Material_String();

        Click_Event = Default_ClickEvent;
    }

    void Is_Active_Effect(bool isopen)
    {
        Effect_Close.SetActive(!isopen);
        Effect_Open.SetActive(isopen);
    }

    public override void Default_ClickEvent(BaseItemFrame item_obj)
    {
        // An open slot, shown by its active backlight effect, ignores clicks; Effect_Finish turns
        // that effect on, so a slot stops taking clicks once its opening ends.
        if (Effect_Open.active)
        {
            return;
        }

        Click_CallBack(material_upInfo, OpenLevel, material_id, material_index);
    }

    string Get_Material_String(bool result = false)
    {
        List<string> str_list = new List<string>();

        // upgrade_value and calc_type are read at the same position as upgrade_type, so they need
        // at least as many entries.
        for (int i = 0; i < material_upInfo.upgrade_type.Count; ++i)
        {
            string str_out = string.Empty;

            // Each bonus becomes "label value"; with result set it is wrapped in the up message
            // for the result popup. A type not listed leaves str_out empty.
            switch ((MATERIAL_UPGRADE_INDEX)material_upInfo.upgrade_type[i])
            {
                case MATERIAL_UPGRADE_INDEX.ATTACK:
                    str_out = string.Format("{0} {1}", Util.Dial_Locale(LOCALE_INDEX.attack), material_upInfo.upgrade_value[i]);
                    if (result)
                    {
                        str_out = string.Format(Util.Dial_Locale(LOCALE_INDEX.material_upgrade_up_msg), str_out);
                    }
                    break;
                case MATERIAL_UPGRADE_INDEX.DEFENCE:
                    str_out = string.Format("{0} {1}", Util.Dial_Locale(LOCALE_INDEX.defence), material_upInfo.upgrade_value[i]);
                    if (result)
                    {
                        str_out = string.Format(Util.Dial_Locale(LOCALE_INDEX.material_upgrade_up_msg), str_out);
                    }
                    break;
                case MATERIAL_UPGRADE_INDEX.HP:
                    str_out = string.Format("{0} {1}", Util.Dial_Locale(LOCALE_INDEX.health), material_upInfo.upgrade_value[i]);
                    if (result)
                    {
                        str_out = string.Format(Util.Dial_Locale(LOCALE_INDEX.material_upgrade_up_msg), str_out);
                    }
                    break;
                case MATERIAL_UPGRADE_INDEX.SPEED:
                    str_out = string.Format("{0} {1}", Util.Dial_Locale(LOCALE_INDEX.speed), material_upInfo.upgrade_value[i]);
                    if (result)
                    {
                        str_out = string.Format(Util.Dial_Locale(LOCALE_INDEX.material_upgrade_up_msg), str_out);
                    }
                    break;
                case MATERIAL_UPGRADE_INDEX.LUCK:
                    str_out = string.Format("{0} {1}", Util.Dial_Locale(LOCALE_INDEX.lucky), material_upInfo.upgrade_value[i]);
                    if (result)
                    {
                        str_out = string.Format(Util.Dial_Locale(LOCALE_INDEX.material_upgrade_up_msg), str_out);
                    }
                    break;
                case MATERIAL_UPGRADE_INDEX.ALL_STATUS:
                    str_out = string.Format("{0} {1}", Util.Dial_Locale(LOCALE_INDEX.all_status), material_upInfo.upgrade_value[i]);
                    if (result)
                    {
                        str_out = string.Format(Util.Dial_Locale(LOCALE_INDEX.material_upgrade_up_msg), str_out);
                    }
                    break;
                case MATERIAL_UPGRADE_INDEX.ACTIVE_SKILL:
                    // Skill values are stored in thousandths: 1500 displays as 1.5. The result
                    // form formats the number alone into the skill message, without the label.
                    float upfloat = material_upInfo.upgrade_value[i] / 1000.0f;
                    str_out = string.Format("{0} {1}", Util.Dial_Locale(LOCALE_INDEX.skill_upgrade), upfloat);
                    if (result)
                    {
                        str_out = string.Format(Util.Dial_Locale(LOCALE_INDEX.material_upgarde_skill_msg), upfloat);
                    }
                    break;
            }

            // Example: ATTACK 10 with calc_type 2 becomes the attack label, then "10 %".
            str_out = string.Format("{0} {1}", str_out, str_Cal[material_upInfo.calc_type[i]]);

            str_list.Add(str_out);
        }

        string out_string = string.Empty;

        for (int i = 0; i < str_list.Count; ++i)
        {
            // Each line is prefixed with a line break, so the joined text starts with one.
            out_string = string.Format("{0}\n{1}", out_string, str_list[i]);
        }

        // Drops the leading line break of the joined text; with no upgrade entries the string
        // is empty and Substring(1) throws.
        return out_string.Substring(1);
    }

    public void Open_Material()
    {
        // is_effect stays true until Effect_Finish clears it, and Check_End_Effect returns it.
        is_effect = true;
        Effect_Control.SetBool("isopen", true);
        Effect_Control.transform.GetComponent<EffectController>().Set_Finish(Effect_Finish);
    }

    void Effect_Finish()
    {
        // The slot switches to its open look, which also blocks further clicks, before the result
        // popup appears.
        Is_Active_Effect(true);
        is_effect = false;
        Effect_Control.SetBool("isopen", false);
        SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(string.Empty, Get_Material_String(true));
    }

    public bool Check_End_Effect()
    {
        return is_effect;
    }
}
