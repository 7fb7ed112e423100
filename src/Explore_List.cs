/*
 * Shows a list of adventure entries that it fetches from the server each time the frame opens.
 * Open sends a "requestAdventureList" POST, and the reply reaches Create_Explore_List, which
 * spawns one Item_ExploreList row per entry under ExploreList_Parent. Close destroys every child
 * of that parent, so the next open starts from an empty list. While the frame is enabled, the back
 * key goes to the close handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class Explore_List : BaseUIFrame
{
    public Transform ExploreList_Parent;
    
    public void OnClickCloseButton()
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
        GameSceneController.Instance.CloseUi(this);
    }   

    public override void Open(object param)
    {
        base.Open(param);
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_window_slide);
        
        QPacket packet = new QPacket("requestAdventureList", PACKET_TYPE.POST);
        SingletoneMonobehaviour<TestServer>.Instance.Send(packet, Create_Explore_List, false);
    }
    public override void Close()
    {
        base.Close();
        Reset_Data();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
		InputManager.OnClickBackButtonEvent += OnClickCloseButton;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
		InputManager.OnClickBackButtonEvent -= OnClickCloseButton;
    }
    
    void Reset_Data()
    {
        int Child_Count = ExploreList_Parent.childCount;
        // Children are walked from last to first because DestroyImmediate removes each one at
        // once, which shifts the indices of the children after it.
        for (int i = Child_Count - 1; i >= 0; --i)
        {
            DestroyImmediate(ExploreList_Parent.GetChild(i).gameObject);
        }
    }

    
    void Create_Explore_List(object[] obj)
    {
        requestAdventureList adventureList = obj[0] as requestAdventureList;
        for (int i = 0; i < adventureList.adventure_list.Count; ++i)
        {
            Item_ExploreList.Create_Item(adventureList.adventure_list[i], ExploreList_Parent, Vector3.zero, Vector3.one);
        }
    }
}
