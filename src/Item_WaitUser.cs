/*
 * Shows one player in a waiting room: Awake turns on the searching indicator, and either SetData
 * overload hides it and fills four member slots with ball icons plus the nickname and level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_WaitUser : MonoBehaviour
{
    [SerializeField]
    private Text _nickName;
    [SerializeField]
    private Text _level;
    [SerializeField]
    private GameObject _searching;
    [SerializeField]
    private Transform[] _members = new Transform[4];

    public void SetData(string nickName, int level, MonsterInfo[] monsterInfos)
    {
        _searching.SetActive(false);

        // Always visits four slots, so _members needs at least four entries; slots past the
        // supplied infos are cleared and left empty, and infos past the fourth are ignored.
        for (int i = 0; i < 4; i++)
        {
            Util.RemoveChildren(_members[i]);
            if (i < monsterInfos.Length)
            {
                Item_Character.Create_Item(monsterInfos[i], ITEM_CHARACTER_TYPE.FRIEND_BALL, _members[i], Vector3.zero, Vector3.one);
            }
        }

        _nickName.text = nickName;
        // Level 12 reads "Lv.12".
        _level.text = string.Format("Lv.{0}", level);
    }

    public void SetData(GAME_PACKET_DATA.RoomUserInfo roomUserInfo)
    {
        // A null user leaves the slot as it is, searching indicator included.
        if(roomUserInfo == null)
        {
            return;
        }

        _searching.SetActive(false);

        for (int i = 0; i < 4; i++)
        {
            Util.RemoveChildren(_members[i]);
            if (i < roomUserInfo.BallInfos.Length)
            {
                Item_Character.Create_Item(roomUserInfo.BallInfos[i], _members[i], Vector3.zero, Vector3.one);
            }
        }

        _nickName.text = roomUserInfo.NickName;
        _level.text = string.Format("Lv.{0}", roomUserInfo.Level);
    }

    void Awake()
    {
        ActiveSearch();
    }

    public void ActiveSearch()
    {
        _searching.SetActive(true);
    }
}
