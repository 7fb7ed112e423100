/*
 * Fills one achievement line per reward name and lights its star when the reward was already
 * earned or newly cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDialog : MonoBehaviour
{
    public GameObject[] AchivementList;
    public GameObject[] StarList;
    public Text[] AchivementTextList;

    public void Open(string[] iRewardNames, bool[] iRewardFlags, bool[] iNewClearRewardFlags)
    {
        // The name, flag, text and star arrays must all be at least as long as iRewardNames.
        for(int i = 0; i < iRewardNames.Length; ++i)
        {
            if (iRewardNames.Length <= i)
                continue;

            string rewardName = iRewardNames[i];
            AchivementTextList[i].text = rewardName;
            StarList[i].SetActive(iRewardFlags[i] == true || iNewClearRewardFlags[i] == true);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
