using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks a star beside each achievement that was earned earlier or newly cleared on this run.
/// </summary>
public class RewardDialog : MonoBehaviour
{
    public GameObject[] AchivementList;
    public GameObject[] StarList;
    public Text[] AchivementTextList;

    public void Open(string[] iRewoedNames, bool[] iRewordFlgs, bool[] iNewClearRewordFlgs)
    {
        // All arrays are indexed by the names' length, so each must be at least that long.
        for(int i = 0; i < iRewoedNames.Length; ++i)
        {
            if (iRewoedNames.Length <= i)
                continue;

            string rewordName = iRewoedNames[i];
            AchivementTextList[i].text = rewordName;
            StarList[i].SetActive(iRewordFlgs[i] == true || iNewClearRewordFlgs[i] == true);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
