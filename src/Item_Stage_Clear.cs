/*
 * Drives one stage-clear reward slot: a closed chest that reveals the won item. Create_Item builds
 * the prefab and calls Set_Data, which stores the reward, shows the matching reward-type icon and
 * picks the chest art from the base item's rarity. Start_Effect then runs Co_Start_Effect, which
 * plays chest effects and sounds and waits for the chest effect to report back. When the base item
 * was converted into a different reward, it swaps from the base thumbnail to the final one.
 * Open_Reward instead jumps straight to the revealed state, and both paths end by calling
 * EndEffect_CallBack.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Item_Stage_Clear : BaseItemFrame
{
    [SerializeField]
    private Image reward_img;

    [SerializeField]
    private Image frame_img;

    [SerializeField]
    private Image attribute_img;

    [SerializeField]
    private Image rarity_img;

    [SerializeField]
    private Image box_img;

    [SerializeField]
    private Image orihalcon_img;

    [SerializeField]
    private GameObject[] reward_icon;

    [SerializeField]
    private Text reward_count;

    private string[] boximage_names = new string[] { "UI_Box_gold", "UI_Box_silver", "UI_Box_silver" };
    /// <summary>
    /// Indexed directly by rarity, with position 0 used for rarity 0, so a rarity of -1 (neither
    /// ball nor equipment) must be filtered out before lookup, as Open_Reward does with its rarity
    /// &gt;= 0 checks.
    /// </summary>
    private string[] frameimage_names = new string[] { "None", "FlameCommon", "FlameUnCommon", "FlameRare", "FlameSuperRare", "FlameLegend" };
    private string[] RarityIconFileName = new string[] { "None", "Gacha_CommonIcon", "Gacha_UnCommonIcon", "Gacha_RareIcon", "Gacha_SuperRareIcon", "Gacha_LegendIcon" };
    private string[] OrihalconIconFileName = new string[] { "None", "Gacha_CommonOrihalconIcon", "Gacha_UnCommonOrihalconIcon", "Gacha_RareOrihalconIcon", "Gacha_SuperRareOrihalconIcon", "Gacha_SuperRareOrihalconIcon" };

    /// <summary>
    /// Set by Set_Data and read by every later step; base_type/base_id describe the item first
    /// revealed in the chest when it differs, type/id the one shown last.
    /// </summary>
    private RReward rewardinfo;
    private Ingame_Reward_Type reward_type;
    private int index;
    /// <summary>
    /// Invoked without a null check at the end of Open_Reward and OnFinishAnimation, so it has to
    /// be assigned before either runs.
    /// </summary>
    public System.Action EndEffect_CallBack;

    public override void Set_Data(object[] item_data)
    {
        // Stopping by name only halts a run begun with StartCoroutine("Co_Start_Effect"), which is
        // how Start_Effect starts it; reusing the slot this way cancels a reveal still in
        // progress.
        StopCoroutine("Co_Start_Effect");
        // Expects item_data[0] to be an RReward and item_data[1] an Ingame_Reward_Type; anything
        // else throws InvalidCastException here.
        rewardinfo = (RReward)item_data[0];
        reward_type = (Ingame_Reward_Type)item_data[1];

        if (reward_img != null)
        {
            reward_img.sprite = Util.LoadTextureToSprite(Util.Get_ImgPath(IMG_PATH_TYPE.BOX_IMAGE, boximage_names[index]));
        }

        for (int i = 0; i < reward_icon.Length; ++i)
        {
            if (reward_icon[i] != null)
            {
                // Only the icon whose array position equals the reward type's numeric value is
                // shown; a type outside the array leaves all icons hidden.
                reward_icon[i].SetActive(i == (int)reward_type);
            }
        }

        if (reward_count != null)
        {
            // The count text is filled now but kept hidden; Co_Start_Effect or Open_Reward shows
            // it later for rewards that are neither balls nor equipment.
            reward_count.gameObject.SetActive(false);
            reward_count.text = string.Format("<size=20>X</size>{0}", rewardinfo.amount);
        }

        int rarity = GetRarity();

        // Chest art by base rarity: 4 or more is gold, 3 silver, anything else copper, including
        // -1 for bases that are neither balls nor equipment; rarity 2 gives UI_Box_copper.
        string boximage_name = (rarity >= 4) ? "UI_Box_gold" : (rarity == 3) ? "UI_Box_silver" : "UI_Box_copper";
        box_img.sprite = Util.LoadTextureToSprite(Util.Get_ImgPath(IMG_PATH_TYPE.BOX_IMAGE, boximage_name));
    }

    public static Item_Stage_Clear Create_Item(Ingame_Reward_Type type, RReward rewardinfo, Transform parent, Vector3 position, Vector3 scale)
    {
        JJDebug.Log(string.Format("{0}       {1}", rewardinfo.type, rewardinfo.id));
        GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_stage_crear", false) as GameObject;

        // The prefab must carry an Item_Stage_Clear component, or item is null and Set_Data
        // throws.
        Item_Stage_Clear item = obj.GetComponent<Item_Stage_Clear>();
        item.Set_Data(new object[2] { rewardinfo, type });

        Util.LinkTransform(parent, item.transform);
        obj.transform.localScale = scale;
        obj.transform.localPosition = position;

        return item;
    }

    public void Start_Effect()
    {
        // Started by name so the StopCoroutine("Co_Start_Effect") calls in Set_Data and
        // Open_Reward can cancel it.
        StartCoroutine("Co_Start_Effect");
    }

    void Play_Gacha_Sound()
    {
        // Only ball rewards are looked up; the choice follows the ball's rarity, with rarities 1
        // and 2 sharing one sound and any value outside 1 to 5 leaving none.
        if (rewardinfo.base_type == GameCommon.REWARD_TYPE_BALL_ID)
        {
            static_ball_item static_ball = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(rewardinfo.base_id);

            SOUND_INDEX idx = SOUND_INDEX.none;

            switch (static_ball.rarity_id)
            {
                case 1:
                case 2:
                    idx = SOUND_INDEX.se_gacha_rare_01_2;
                    break;
                case 3:
                    idx = SOUND_INDEX.se_gacha_rare_03;
                    break;
                case 4:
                    idx = SOUND_INDEX.se_gacha_rare_04;
                    break;
                case 5:
                    idx = SOUND_INDEX.se_gacha_rare_05;
                    break;
            }
        }
    }

    public void Open_Reward()
    {
        // Halts a running reveal so it cannot overwrite the state set below or reach
        // EndEffect_CallBack a second time through OnFinishAnimation.
        StopCoroutine("Co_Start_Effect");

        // Open_Reward shows the base reward's thumbnail, while the animated path ends on
        // RewardToThumbnail.
        string reward_img_path = Util.BaseRewardToThumbnail(rewardinfo);

        // rarity_type comes from the reward as granted (type/id), rarity from its base; either is
        // -1 when that side is neither a ball nor equipment.
        int rarity_type = GetRarityNewType();
        int rarity = GetRarity();
        if (rarity_type >= 0 && rarity >= 0)
        {
            // The icon uses the base rarity, so both must be known; a rarity past 5 would run off
            // the end of the name arrays.
            rarity_img.sprite = Util.LoadTextureToSprite(Util.Get_ImgPath(IMG_PATH_TYPE.IMG_FONT, RarityIconFileName[rarity]));
            rarity_img.enabled = true;
            rarity_img.SetNativeSize();

            // For granted rarities 1, 3 and 5 the icon slides left by half its preferred width,
            // e.g. 40 wide moves it 20 units; the offset is applied to the current position, so
            // every further call shifts it again.
            if (rarity_type == 1 || rarity_type == 3 || rarity_type == 5)
            {
                Vector3 tmppos = rarity_img.transform.localPosition;
                tmppos.x = rarity_img.transform.localPosition.x - rarity_img.preferredWidth / 2;
                rarity_img.transform.localPosition = tmppos;
            }
        }

        // Only positive attribute ids get a badge; non-ball rewards return -1. Attribute 2 loads
        // "ui_attribute_2".
        if (GetAttribute() > 0)
        {
            attribute_img.sprite = Util.LoadTextureToSprite(Util.Get_ImgPath(IMG_PATH_TYPE.BOX_IMAGE, "ui_attribute_" + GetAttribute()));
            attribute_img.enabled = true;
        }

        {
            if (reward_count != null)
            {
                // Ball and equipment rewards never show a count.
                reward_count.gameObject.SetActive((rewardinfo.type != GameCommon.REWARD_TYPE_EQUIP_ID && rewardinfo.type != GameCommon.REWARD_TYPE_BALL_ID));
            }
        }
        // Rarity 0 picks the "None" frame name; -1 leaves the frame untouched.
        if (frame_img != null && rarity >= 0)
        {
            frame_img.enabled = true;
            frame_img.sprite = Util.LoadTextureToSprite(Util.Get_ImgPath(IMG_PATH_TYPE.BOX_IMAGE, frameimage_names[rarity]));
        }

        reward_img.sprite = Util.LoadTextureToSprite(reward_img_path);

        // A base item that turned into a material is drawn greyed out with the orihalcon badge for
        // its base rarity.
        if (rewardinfo.base_type != (int)COST_TYPE.MATERIAL && rewardinfo.type == (int)COST_TYPE.MATERIAL && rarity >= 0)
        {
            reward_img.color = Color.gray;
            frame_img.color = Color.gray;
            orihalcon_img.enabled = true;
            orihalcon_img.sprite = Util.LoadTextureToSprite(Util.Get_ImgPath(IMG_PATH_TYPE.BOX_IMAGE, OrihalconIconFileName[rarity]));
        }

        // Switches the slot to its revealed look at once: the change effect plays, the item
        // appears and the chest hides.
        SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByObject("prefab_ui_sameitem_change", transform, null);
        reward_img.gameObject.SetActive(true);
        box_img.gameObject.SetActive(false);
        EndEffect_CallBack();
    }

    int GetRarity()
    {
        // Rarity of the base item, looked up in the ball or equipment table by base_id; -1 for any
        // other base type.
        int rarity = -1;

        if (rewardinfo.base_type == GameCommon.REWARD_TYPE_BALL_ID)
        {
            static_ball_item itemdata = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(rewardinfo.base_id);
            rarity = itemdata.rarity_id;
        }
        else if (rewardinfo.base_type == GameCommon.REWARD_TYPE_EQUIP_ID)
        {
            static_equip_item itemdata = Singletone<DataTableManager>.Instance.equip_master_DataTable.GetData(rewardinfo.base_id);
            rarity = itemdata.rarity_id;
        }

        return rarity;
    }

    int GetRarityNewType()
    {
        // Same lookup as GetRarity but on the granted type and id, so the two differ when a base
        // item was converted.
        int rarity = -1;

        if (rewardinfo.type == GameCommon.REWARD_TYPE_BALL_ID)
        {
            static_ball_item itemdata = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(rewardinfo.id);
            rarity = itemdata.rarity_id;
        }
        else if (rewardinfo.type == GameCommon.REWARD_TYPE_EQUIP_ID)
        {
            static_equip_item itemdata = Singletone<DataTableManager>.Instance.equip_master_DataTable.GetData(rewardinfo.id);
            rarity = itemdata.rarity_id;
        }

        return rarity;
    }

    int GetAttribute()
    {
        // Only balls carry an elemental id here; every other reward type yields -1, which
        // Open_Reward treats as no attribute.
        int elemental = -1;

        if (rewardinfo.type == GameCommon.REWARD_TYPE_BALL_ID)
        {
            static_ball_item itemdata = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(rewardinfo.id);
            elemental = itemdata.elemental_id;
        }

        return elemental;
    }

    IEnumerator Co_Start_Effect()
    {
        // A conversion is shown only when the base and granted types differ and a base type is
        // set; a base_type of 0 never counts as a change, whatever the granted type.
        bool change = rewardinfo.base_type != rewardinfo.type;
        change = (rewardinfo.base_type == 0) ? false : change;

        string reward_img_path = string.Empty;

        Play_Gacha_Sound();

        // With a conversion the chest first reveals the base item as a single unit; otherwise it
        // reveals the final reward directly.
        if (change)
        {
            reward_img_path = Util.TypeIdCountToThumbnail(new TypeIdCount(rewardinfo.base_type, rewardinfo.base_id, 1));
        }
        else
        {
            reward_img_path = Util.RewardToThumbnail(rewardinfo);
        }
        reward_img.gameObject.SetActive(false);
        reward_img.sprite = Util.LoadTextureToSprite(reward_img_path);

        bool effectcheck = false;
        int rarity = GetRarity();

        // Same gold/silver/copper split as the chest art in Set_Data.
        string effectname = (rarity >= 4) ?
            "prefab_treasurechest_gold" : (rarity == 3) ?
            "prefab_treasurechest_silver" : "prefab_treasurechest_copper";

        // Rarity 0 reuses the rarity-1 effect; rarity 4 gives "prefab_eff_ui_gacharesult_4", and
        // -1 yields a name ending in -1.
        string effect_sub_name = string.Format("prefab_eff_ui_gacharesult_{0}", (rarity == 0) ? 1 : rarity);

        // Crystal sound: rarity 3 or more is high, 2 middle, everything else (0, 1, -1) low.
        SOUND_INDEX idx = (rarity >= 3) ?
              SOUND_INDEX.se_common_gacha_crystal_high : (rarity == 2) ?
              SOUND_INDEX.se_common_gacha_crystal_middle : SOUND_INDEX.se_common_gacha_crystal_low;

        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(idx);

        box_img.gameObject.SetActive(false);
        reward_img.gameObject.SetActive(true);

        // Only the chest effect's completion callback sets effectcheck; the secondary effect
        // passes null and is not waited on.
        SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByObject(effectname,
                                                                                   transform,
                                                                                    delegate
                                                                                    {
                                                                                        effectcheck = true;
                                                                                    });

        SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByObject(effect_sub_name,
                                                                        transform,
                                                                         null);
        // Polls once per frame; if the chest effect never calls back, the coroutine stays here and
        // EndEffect_CallBack is never reached.
        while (!effectcheck)
        {
            yield return null;
        }




        if (reward_count != null)
        {
            reward_count.gameObject.SetActive((rewardinfo.type != GameCommon.REWARD_TYPE_EQUIP_ID && rewardinfo.type != GameCommon.REWARD_TYPE_BALL_ID));
        }

        // Conversion sequence: half a second on the base item, hide it, load the granted reward's
        // thumbnail and play the change effect, then another half second before showing it, one
        // second in all.
        if (change)
        {
            yield return new WaitForSeconds(0.5f);
            reward_img.gameObject.SetActive(false);
            reward_img_path = Util.RewardToThumbnail(rewardinfo);
            reward_img.sprite = Util.LoadTextureToSprite(reward_img_path);
            SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByObject("prefab_ui_sameitem_change", transform, null);
            yield return new WaitForSeconds(0.5f);
            reward_img.gameObject.SetActive(true);
        }
        else
        {
            // A ball reveal opens the first-get popup with the ball id and defers
            // OnFinishAnimation to the popup's callback; yield break keeps it from also running at
            // the end.
            if (rewardinfo.type == GameCommon.REWARD_TYPE_BALL_ID)
            {
                SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_popup_first_get_ball", new object[] { rewardinfo.id }, (popupid, obj) =>
                 {
                     OnFinishAnimation();
                 });
                yield break;
            }
        }

        OnFinishAnimation();
    }

    public void OnFinishAnimation()
    {
        // Asks EffectManager to deactivate all its effects before EndEffect_CallBack is called.
        SingletoneMonobehaviour<EffectManager>.Instance.DeactiveAllEffect();
        EndEffect_CallBack();
    }
}
