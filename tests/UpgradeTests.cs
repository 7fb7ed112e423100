using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The upgrade, upgrade-select, skill-upgrade and sell popups, opened as a screen of the game would open them.
public class UpgradeTests : IDisposable
{
	readonly Game game = new Game();
	readonly List<object> answers = new List<object>();

	public UpgradeTests()
	{
		game.StartServer();
	}

	public void Dispose()
	{
		game.Dispose();
	}

	void Answer(int popupId, object value)
	{
		answers.Add(value);
	}

	[Fact]
	public void TheUpgradePopupShowsTheMaterialsAndRefusesWithTooFew()
	{
		game.LoginNewUser("Smith", u => { u.Materials[1] = 1; u.Materials[2] = 1; u.Coin = 1000; });
		SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_upgrade_ball", new object[] { 7199, 1 }, Answer);
		Assert.Equal("Upgrade for 500 coins?", Game.TextOf("prefab_ui_dlg_upgrade_ball(Clone)/upgrade_msg"));
		Transform materials = Game.Find("prefab_ui_dlg_upgrade_ball(Clone)/material_trans").transform;
		Assert.Equal("<color=#ff0000>1</color>/2", materials.GetChild(0).Find("_countLabel").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("1/1", materials.GetChild(1).Find("_countLabel").GetComponent<UnityEngine.UI.Text>().text);
		game.Run("call prefab_ui_dlg_upgrade_ball(Clone) OnClickYesButton");
		Assert.Equal("Not enough Orichalcum x2.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		Assert.Empty(answers);
		game.Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");

		// With the materials but too few coins: refused too.
		UserDataManager.MaterialInfos.Set(new List<TypeIdCount> { new TypeIdCount(6, 1, 2), new TypeIdCount(6, 2, 1) });
		UserDataManager.Coin.Value = 100;
		game.Run("call prefab_ui_dlg_upgrade_ball(Clone) OnClickYesButton");
		Assert.Equal("Not enough Coins.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		Assert.Empty(answers);
		game.Run("key escape");
		UserDataManager.Coin.Value = 500;
		game.Run("call prefab_ui_dlg_upgrade_ball(Clone) OnClickYesButton");
		game.Run("key escape");
		Assert.Equal(new object[] { true, false }, answers.ToArray());
	}

	[Fact]
	public void TheSelectSkillAndSellPopupsShowTheirValuesAndAnswer()
	{
		game.LoginNewUser("Smith", null);
		UIManager ui = SingletoneMonobehaviour<UIManager>.Instance;
		int select = ui.OpenPopUp("prefab_ui_dlg_upgrade_select", Answer);
		game.Run("call prefab_ui_dlg_upgrade_select(Clone) Btn_Ball_Upgrade");
		game.Run("call prefab_ui_dlg_upgrade_select(Clone) Btn_Equip_Upgrade");
		game.Run("call prefab_ui_dlg_upgrade_select(Clone) OnClickConfirmButton");
		Assert.False(ui.IsTharePopupID(select));

		MonsterInfo ball = UserDataManager.MonsterInfos.GetData(UserDataManager.PartyData.Get_Party_Slot(1)[0]);
		ui.OpenPopUp("prefab_ui_dlg_skill_upgrade", new object[] { "Images/icon/skill_1", 1, 3, ball, 100 }, Answer);
		Assert.Equal("Lv.2", Game.TextOf("prefab_ui_dlg_skill_upgrade(Clone)/_BeforeLevel"));
		Assert.Equal("110%", Game.TextOf("prefab_ui_dlg_skill_upgrade(Clone)/_BeforeEffect"));
		Assert.Equal("120%", Game.TextOf("prefab_ui_dlg_skill_upgrade(Clone)/_AfterEffect"));
		Assert.Equal("Success!", Game.TextOf("prefab_ui_dlg_skill_upgrade(Clone)/Lb_Desc"));
		game.Run("call prefab_ui_dlg_skill_upgrade(Clone) OnClickConfirmButton");

		ui.OpenPopUp("prefab_ui_dlg_sell", new object[] { "Sell this ball?", 250, 2, 110f, 120f }, Answer);
		Assert.Equal("Cool Wave", Game.TextOf("prefab_ui_dlg_sell(Clone)/SkillName"));
		Assert.Equal("120%", Game.TextOf("prefab_ui_dlg_sell(Clone)/AfterText"));
		game.Run("call prefab_ui_dlg_sell(Clone) Btn_Yes");
		game.Run("call prefab_ui_dlg_sell(Clone) Btn_No");
		Assert.Equal(new object[] { (int)POPUP_EVENT.YES, (int)POPUP_EVENT.NO, (int)POPUP_EVENT.YES, (int)POPUP_EVENT.NO }, answers.ToArray());
	}
}
