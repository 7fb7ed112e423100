/*
 * Shows one party member's ball icon, loaded by ball id, and a dead overlay driven by IsLive; the
 * overlay is optional.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyUserViewer : MonoBehaviour
{
    [SerializeField]
    private Image _ballImage;
    [SerializeField]
    private GameObject _deadImage;

    private bool _isLive = true;

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public bool IsLive
    {
        get { return _isLive; }
        set 
        { 
            _isLive = value;
            
            if(_deadImage != null)
            {
                // The overlay shows when the member is not live; a missing overlay leaves only the
                // flag updated.
                _deadImage.SetActive(!_isLive);
            }
        }
    }

    public void SetData(int ballId)
    {
        _ballImage.sprite = Util.LoadTextureToSprite(string.Format("Images/icon/ball/ball_{0}.png", ballId));
    }

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
