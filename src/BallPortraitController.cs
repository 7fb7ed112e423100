/*
 * Shows up to three ball portraits on a ring, lets the player spin the ring by dragging, and snaps
 * it to the nearest portrait on release. SetBalls fills the images either from the user's monsters
 * or, before the tutorial is done, from a fixed trio. It then lays the portraits out at equal
 * angles and raises OnChangePortraitEvent with the first ball's key. The drag handlers rotate the
 * root directly. Pointer-up or app resume picks a target yaw and fires the event again. Update
 * slerps toward that target, and Refresh re-sorts draw order by depth and fades far portraits
 * toward the fog color.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BallPortraitController : Selectable, IBeginDragHandler, IDragHandler
{
    [SerializeField]
    private Color _fogColor;
    [SerializeField]
    private float _fogStartDistance = -424.3f;
    [SerializeField]
    private float _fogEndDistance = -954.6f;
    /// <summary>
    /// Degrees of yaw per screen unit of horizontal drag; for example, dragging 100 units left
    /// gives (prev - pos).x = 100 and rotates the root by 30 degrees.
    /// </summary>
    [SerializeField]
    private float _rotateFactor = 0.3f;
    /// <summary>
    /// Target yaw chosen when a drag ends; Update slerps the root toward it whenever no drag is
    /// active and the move is unfinished.
    /// </summary>
    Quaternion _targetRotation = Quaternion.identity;
    [SerializeField]
    private string BallPortraitPath;

    private BallPortraitViewer _portraitViewer;

    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private Transform _portraitRoot;
    [SerializeField]
    private Image[] _portraits = new Image[3];
    private Vector2 _prevDragPos;
    private bool _isDrag;
    private bool _isFinishMove;
    /// <summary>
    /// Half the angle between neighboring slots; a root yaw within this distance of a slot angle
    /// selects that slot.
    /// </summary>
    private float _angleRange;

    private List<MonsterInfo> _ballInfos = new List<MonsterInfo>();
    /// <summary>
    /// Base yaw of each portrait slot, filled by SetBalls and matched against the root yaw when
    /// snapping.
    /// </summary>
    private List<float> _originalRot = new List<float>();

    private void Awake()
    {
        // The viewer prefab is created once, and its camera, root and images replace the
        // serialized references.
        if(_portraitViewer == null)
        {
            GameObject prefab = (ResourceManager.Instance.Create(BallPortraitPath, false) as GameObject);
            _portraitViewer = prefab.GetComponent<BallPortraitViewer>();
            
            _camera = _portraitViewer.GetCamera();
            _portraitRoot = _portraitViewer.GetPortraitRoot();
            _portraits = _portraitViewer.GetPortraits();
        }
    }

    public event System.Action<UInt64> OnChangePortraitEvent;

    public void SetBalls(List<UInt64> monsterIndexes)
    {
        // Hides the slots beyond the requested count before any lookup happens.
        for(int i = 0; i < 3; ++i)
        {
            _portraits[i].gameObject.SetActive(i < monsterIndexes.Count);
        }

        // An empty list returns before _ballInfos is cleared, so the previous ball data stays in
        // place while every slot is hidden.
        if(monsterIndexes.Count == 0)
        {
            return;
        }

        _ballInfos.Clear();
        
        if(Singletone<UserDataManager>.Instance.IsTutorialDone() == true)
        {
            foreach(UInt64 index in monsterIndexes)
            {
                MonsterInfo info = UserDataManager.MonsterInfos.GetData(index);
                // Missing monsters are skipped; because _ballInfos.Count indexes the next slot,
                // the filled slots stay contiguous from slot 0.
                if(info == null)
                    continue;

                _portraits[_ballInfos.Count].sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.MONSTER), info.Ball_Data.resource_name));
                _ballInfos.Add(info);
            } 
        }
        else
        {
            // Before the tutorial is done, this fixed set of ball table ids is shown, each built
            // at its table max level.
            int[] ballIDs = new int[] { 7199, 7299, 7399 };
            static_ball_item[] items = new static_ball_item[ballIDs.Length];
            MonsterInfo[] monInfos = new MonsterInfo[ballIDs.Length];

            for (int i = 0; i < ballIDs.Length; i++)
            {
                items[i] = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(ballIDs[i]);
                monInfos[i] = new MonsterInfo(items[i], items[i].max_level);

                if (monInfos[i] != null)
                {
                    string resName = string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.MONSTER), monInfos[i].Ball_Data.resource_name);

                    _portraits[_ballInfos.Count].sprite = Util.LoadTextureToSprite(resName);
                    _ballInfos.Add(monInfos[i]);
                }
            }

        }

        // Only the slots that got a ball are shown.
        for(int i = 0; i < 3; ++i)
        {
            _portraits[i].gameObject.SetActive(i < _ballInfos.Count);
        }

        _originalRot.Clear();
        if(_ballInfos.Count == 0)
        {
            return;
        }
        // With 3 balls: angleStep 120, _angleRange 60, and slot angles 0, 120 and 240.
        float angleStep = 360f / _ballInfos.Count;
        _angleRange = angleStep / 2;
        float rot = 0;
        foreach(Image image in _portraits)
        {
            _originalRot.Add(rot);
            // Places each portrait 500 units out along -z, turned by -rot about the y axis, so the
            // slots sit evenly on a circle.
            image.transform.localPosition = Quaternion.Euler(0, -rot, 0) * new Vector3(0, 0, -500f);
            rot += angleStep;
        }

        // Resets the root so slot 0 faces front; _isFinishMove true keeps Update from slerping,
        // and Refresh runs once to set order and fog.
        _portraitRoot.transform.localEulerAngles = Vector3.zero;
        _isFinishMove = true;
        Refresh();

        Util.Invoke(OnChangePortraitEvent, _ballInfos[0].Key);
    }

    #region IDragHandler implementation
    public void OnDrag(PointerEventData eventData)
    {
        _portraitRoot.Rotate(0, (_prevDragPos - eventData.position).x * _rotateFactor, 0);
        _prevDragPos = eventData.position;
    }
    #endregion

    #region IBeginDragHandler implementation
    public void OnBeginDrag(PointerEventData eventData)
    {
        _prevDragPos = eventData.position;
        _isDrag = true;
        _isFinishMove = false;
    }
    #endregion

    #region IEndDragHandler implementation

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp (eventData);

        _prevDragPos = Vector2.zero;
        _isDrag = false;

        int i = 0;

        foreach(float f in _originalRot)
        {
            // The second test handles wrap-around: a yaw of 350 fails |0 - 350| but passes |360 +
            // 0 - 350| = 10 < 60, so the ring snaps to slot 0.
            if(Mathf.Abs(f - _portraitRoot.transform.rotation.eulerAngles.y) < _angleRange
                || Mathf.Abs(360 + f- _portraitRoot.transform.rotation.eulerAngles.y) < _angleRange)
            {
                _targetRotation.eulerAngles = new Vector3(0f, f, 0f);
                Util.Invoke(OnChangePortraitEvent, _ballInfos[i].Key);

                break;
            }

            ++i;
        }
    }
    /// <summary>
    /// On resume, clears the drag state and snaps the same way as pointer-up, so a drag cut off by
    /// the pause ends on a slot.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus == false)
        {
            _prevDragPos = Vector2.zero;
            _isDrag = false;

            int i = 0;

            foreach(float f in _originalRot)
            {
                if(Mathf.Abs(f - _portraitRoot.transform.rotation.eulerAngles.y) < _angleRange
                || Mathf.Abs(360 + f- _portraitRoot.transform.rotation.eulerAngles.y) < _angleRange)
                {
                    _targetRotation.eulerAngles = new Vector3(0f, f, 0f);
                    Util.Invoke(OnChangePortraitEvent, _ballInfos[i].Key);

                    break;
                }

                ++i;
            }
        }
    }

    #endregion

    // Update is called once per frame
    private void Update()
    {
        if(!_isDrag && !_isFinishMove)
        {
            // The interpolation factor is deltaTime * 5; at 60 fps that is about 0.083, so each
            // frame covers roughly 8% of the remaining angle.
            _portraitRoot.transform.rotation = Quaternion.Slerp(_portraitRoot.transform.rotation, _targetRotation, Time.deltaTime * 5.0f);

            // The move counts as finished only once the remaining angle falls to Epsilon or below.
            _isFinishMove = Mathf.Epsilon >= Mathf.Abs(Quaternion.Angle(_portraitRoot.transform.rotation, _targetRotation));
        }

        // Refresh runs only while the ring moves; OnBeginDrag clears _isFinishMove, so it also
        // runs during a drag.
        if(!_isFinishMove)
        {
            Refresh();


        }

        RectTransform trm = GetComponent<RectTransform>();

       
        Vector2 ancPos = trm.sizeDelta;
        // Height comes from screen width and aspect; on a 720x1280 screen with sizeDelta.x 0, y =
        // 720 * 1, then times (0.5625 / 0.5625) = 720.
        ancPos.y = (Screen.width - ancPos.x) * (720f / Screen.width);
        ancPos.y = ancPos.y * ((float)Screen.width / Screen.height / (9f / 16f));
        trm.sizeDelta = ancPos;
    }

    private void Refresh()
    {
        // Compares the portraits pairwise so the one with larger world z gets the lower sibling
        // index and is drawn first, behind the others.
        for(int i = 0; i < _portraits.Length - 1; ++i)
        {
            for(int k = 1; k < _portraits.Length; ++k)
            {
                ZSortSiblingIndex(_portraits[i].transform, _portraits[k].transform);
            }
        }

        foreach(Image image in _portraits)
        {
            Vector3 convertVector = _camera.worldToCameraMatrix.MultiplyPoint(image.transform.position);
            // With the default distances, camera-space z -424.3 gives factor 1 (white) and z
            // -954.6 gives 0 (full fog color); values between blend linearly.
            image.color = Color.Lerp(_fogColor, Color.white, Mathf.Clamp((_fogEndDistance - convertVector.z) / (_fogEndDistance - _fogStartDistance), 0.0f, 1.0f));
        }
    }

    private void ZSortSiblingIndex(Transform transform0, Transform transform1)
    {
        if(transform0.transform.position.z > transform1.transform.position.z)
        {
            if(transform0.GetSiblingIndex() > transform1.GetSiblingIndex())
            {
                Util.SwapSiblingIndex(transform0, transform1);
            }
        }
        else
        {
            if(transform0.GetSiblingIndex() < transform1.GetSiblingIndex())
            {
                Util.SwapSiblingIndex(transform0, transform1);
            }
        }
    }
}
