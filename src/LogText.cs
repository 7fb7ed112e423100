/*
 * Three-line scrolling log. AddText shifts the lines up and writes the newest at the bottom. If no
 * text arrives for 3 seconds of game time, Update pushes an empty line, so lines scroll out one
 * every 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogText : MonoBehaviour
{
    private float _updateTime;
    [SerializeField]
    private Text[] _texts = new Text[3];

    public void AddText(string text)
    {
        gameObject.SetActive(true);

        for (int i = 0; i < 2; ++i)
        {
            _texts[i].text = _texts[i+1].text;
        }

        _texts[2].text = text;
        _updateTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _updateTime += InGameManager.Instance.DeltaTime;
        if(_updateTime >= 3.0f)
        {
            AddText(string.Empty);
        }
    }
}
