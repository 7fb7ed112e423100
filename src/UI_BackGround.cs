/*
 * Shows the lobby background for every UI state except the quest helper, party select and single
 * quest screens, for which OnOff_BG hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_BackGround : BaseUIFrame {

    [SerializeField]
    GameObject Lobby_BG;
    public override void Open(object param)
    {

        base.Open(param);

    }

    public void OnOff_BG(GAME_UI_STATE state)
    {
        bool iOnOff = true;
        switch (state)
        {
            case GAME_UI_STATE.prefab_ui_quest_helper:
            case GAME_UI_STATE.prefab_ui_quest_select_party:
            case GAME_UI_STATE.prefab_ui_singlequest:
                iOnOff = false;
                break;
        }
        Lobby_BG.SetActive(iOnOff);
    }

}
