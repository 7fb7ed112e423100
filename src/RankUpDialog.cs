/*
 * Opens the rank-up dialog: looks up experience-table rows for the old and new levels, shows the
 * new level and the stamina and friend values before and after. If no tutorial is running and the
 * rank-up tutorial phase is unfinished, it sets the home sequence and starts the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankUpDialog : MonoBehaviour
{
    public ST_ImageString UserRankString;
    public Text PrevActionPoint;
    public Text NextActionPoint;
    public Text PrevFriendPoint;
    public Text NextFriendPoint;

    public void Open(int iOldUserLevel, int iNextUserLevel)
    {
        UserRankString.gameObject.SetActive(true);

        static_user_exp_item prevItem = Singletone<DataTableManager>.Instance.user_exp_table_DataTable.GetData(iOldUserLevel);
        static_user_exp_item nextItem = Singletone<DataTableManager>.Instance.user_exp_table_DataTable.GetData(iNextUserLevel);
        UserRankString.SetString(iNextUserLevel.ToString());
        // Both rows must exist; a level missing from the table fails here when its fields are
        // read.
        PrevActionPoint.text = prevItem.stamina.ToString();
        PrevFriendPoint.text = prevItem.friend.ToString();
        NextActionPoint.text = nextItem.stamina.ToString();
        NextFriendPoint.text = nextItem.friend.ToString();


        if(SingletoneMonobehaviour<TutorialManager>.Instance.IsBoot() == false
        && SingletoneMonobehaviour<TutorialManager>.Instance.IsFinish(TutorialPhase.STAGE_1_RESULT_RANK_UP) == false)
        {
            SingletoneMonobehaviour<SceneControl>.Instance.SetHomeSceneState(HOME_UI_SEQUENCE.HOME_UI_SEQUENCE_STAGE_RANK_UP);
            SingletoneMonobehaviour<TutorialManager>.Instance.BootTutorial();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
