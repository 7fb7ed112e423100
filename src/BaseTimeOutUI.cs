/*
 * Shows this object for _showTime seconds, applying the configured language as it opens, then
 * hides it and raises OnFinishEvent.
 */
using UnityEngine;
using System.Collections;
public class BaseTimeOutUI : MonoBehaviour {
    [SerializeField]
    private float _showTime = 1f;

    public event System.Action OnFinishEvent;

    public void Open() {
        gameObject.SetActive(true);
		LocaleDataManager.Instance.Change_Language(UserDataManager.GameConfigData.Language);

        // The coroutine runs on this object; if it is disabled before the wait ends, Unity stops
        // the coroutine and OnFinishEvent is not raised.
        StartCoroutine(Show());
    }

    IEnumerator Show() {
        yield return new WaitForSeconds(_showTime);

        gameObject.SetActive(false);

        Util.Invoke(OnFinishEvent);
    }


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
