/*
 * Abstract paging scroller for a horizontal row of pages; subclasses implement the drag handlers
 * and use these helpers to tell drag direction, decide a page turn on release and slide to the
 * page. Initialize must run once pages are in place, as it takes the page count from the child
 * count and the page step from Scroll_CellSize. Start walks up the parents to find the UI or
 * pop-up layer and its camera for raycasts. Every page change goes through LerpToBttn, which
 * updates arrows, page indicators and End_Scroll before easing anchoredPosition.x to PageIndex *
 * -Offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public abstract class Drag_Module : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	public enum Direction
	{
		NONE,
		UP_N_DOWN,
		LEFT_N_RIGHT
	}



	public delegate void DragCallBack(GameObject dragobject);
		
	

	public System.Action<int> End_Scroll;


	protected Transform UI_Layer;
	protected Camera ui_camera;
	
	protected float aspect = 720.0f / Screen.width;	// 비율
	/// <summary>
	/// Start point of the drag, compared with the current pointer by Get_Drag_Direction and
	/// Move_Scroll.
	/// </summary>
	protected Vector2 Drag_Move = Vector2.zero;		// 드래그 누를때 값

	protected Direction Drag_Direction;
	
	protected int Offset;				// 넘어가는 간격
	protected int Child_Count;			// 페이지 수
	
	public int PageIndex;				// 페이지 번호

	/// <summary>
	/// True while a slide runs; page moves are refused until it clears.
	/// </summary>
	protected bool dragging;			// 드래그 중인지 체크

    [SerializeField]
	protected int Scroll_CellSize;		// 셀 간격.
	
	[SerializeField]
	GameObject Obj_Left;	//좌버튼 이미지
	[SerializeField]
	GameObject Obj_Right;	//우버튼 이미지

    [SerializeField]
	protected List<GameObject> Btn_Party_Index = new List<GameObject>();
    
	protected bool mIsDisable = false;

	public DragCallBack BeginDrag_CallBack;
	public DragCallBack Drag_CallBack;
	public DragCallBack EndDrag_CallBack;

	// 드래그 열리는 거리 계산
	protected Direction Get_Drag_Direction(PointerEventData eventdata) 
	{
		// 70 is a squared distance, about 8.4 px; e.g. a move of (5,5) gives 50 and stays NONE,
		// (3,9) gives 90 and is UP_N_DOWN. Equal axes count as LEFT_N_RIGHT.
		Vector2 Drag_Compare = Drag_Move - eventdata.position;
		if(Drag_Compare.sqrMagnitude > 70)
		{
			if( Mathf.Abs(Drag_Compare.y) > Mathf.Abs(Drag_Compare.x) )
				return Direction.UP_N_DOWN;
			else
				return Direction.LEFT_N_RIGHT;
		}
		
		return Direction.NONE;
	}
	
	void Button_Onoff()
	{
		if(Obj_Left != null)
			Obj_Left.SetActive(PageIndex != 0);
			
		if(Obj_Right != null)
			Obj_Right.SetActive(PageIndex != Child_Count-1);
	}
	// 페이지 딜레이 계산
	protected IEnumerator LerpToBttn() 
	{
		// Ending early while disabled or sliding also keeps two slides from running at once.
		if(mIsDisable)
			yield break;
			
		if(dragging)
			yield break;
		Button_Onoff();

        Set_Party_Index(PageIndex);

        if(End_Scroll != null)
            End_Scroll(PageIndex);
       

		dragging = true;
        // E.g. Offset 720 on page 2 targets x = -1440.
        int position = PageIndex * -Offset;

		while (true) 
		{
			yield return new WaitForEndOfFrame();
            // Each frame closes a deltaTime*10 share of the remaining gap, so the slide slows near
            // the target; the snap within 1 unit is what ends the loop.
            float newX = Mathf.Lerp(GetComponent<RectTransform>().anchoredPosition.x, position, Time.deltaTime * 10f);
            Vector2 newPosition = new Vector2(newX, GetComponent<RectTransform>().anchoredPosition.y);
            GetComponent<RectTransform>().anchoredPosition = newPosition;
			if (Mathf.Abs(GetComponent<RectTransform>().anchoredPosition.x - position) < 1)
			{
				GetComponent<RectTransform>().anchoredPosition = new Vector2(position, GetComponent<RectTransform>().anchoredPosition.y);
				break;
			}
		}
		dragging = false;
		yield break;
	}
	
	protected RaycastHit2D[] Get_RayHit(PointerEventData eventdata)
	{
		// Needs ui_camera from Start; the pointer's screen position is turned into a world point
		// on the layer camera.
		Vector2 p = ui_camera.ScreenToWorldPoint (eventdata.position);
		Ray2D r = new Ray2D(p, Vector2.zero);

        return Physics2D.RaycastAll(r.origin, r.direction);
	}

	// 좌 버튼
	public void Move_Left()
	{
		// 첫 페이지
		if(PageIndex == 0)
			return;
		
		// 중복실행 체크
		if(dragging)
			return;

        SoundManager.Instance.PlaySound(SOUND_INDEX.se_window_slide);

		// PageIndex changes before the slide starts, so LerpToBttn updates arrows and indicators
		// for the new page.
		PageIndex--;
		
		StartCoroutine ("LerpToBttn");
	}
	// 우 버튼
	public void Move_Right()
	{
		// 마지막 페이지
		if(PageIndex == Child_Count-1)
			return;
		
		// 중복실행 체크
		if(dragging)
			return;


        SoundManager.Instance.PlaySound(SOUND_INDEX.se_window_slide);

		// 페이지 개수 증가.
		PageIndex ++;
		
		// 딜레이 실행.
		StartCoroutine ("LerpToBttn");
	}
	
	public void Set_Page(int index)
	{	
		if(mIsDisable)
			return;
			
		// 같은 페이지 체크
		if(PageIndex == index)
			return;
		
		// 중복실행 체크
		if(dragging)
			return;

        // A direct page jump uses the touch sound rather than the slide sound.
        SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);

		PageIndex = index;
		StartCoroutine ("LerpToBttn");
	}

	//파티 인덱스
	void Set_Party_Index(int index)
	{
		if(Btn_Party_Index.Count != 0)
		{
			for(int i=0;i<Btn_Party_Index.Count;i++)
			{
				// Only the indicator at the current page index is shown.
				Btn_Party_Index[i].SetActive( (i == index) );					
			}
		}
	}
	
	public virtual void Clear()
	{
		// Count is taken first and child 0 is destroyed each time, since DestroyImmediate removes
		// it at once and the next child shifts down.
		int child_count = transform.childCount;
		for(int i=0;i<child_count;i++)
		{
			DestroyImmediate(transform.GetChild(0).gameObject);
		}
	}

	protected void Move_Scroll( PointerEventData eventdata )
    {
        // Positive means the pointer moved left, towards the next page; e.g. start x 500, end 350
        // gives 150, over the 100 px threshold, so Move_Right. Shorter moves or moves past either
        // end slide back to the current page.
        float Calcul_Value = Drag_Move.x - eventdata.position.x;
        float Off_Value = Mathf.Abs(Calcul_Value);
        if(Calcul_Value > 0)
        {
            if(Off_Value > 100 && PageIndex != Child_Count - 1)
            {
                Move_Right();

            }
            else
            {			//탭
                StartCoroutine ("LerpToBttn");
            }
        }
        else
        {
            if(Off_Value > 100 && PageIndex != 0)
            {
                Move_Left();
            }
            else
            {			//탭
                StartCoroutine ("LerpToBttn");
            }
        }
    }

    public void SetDisable( bool iIs )
    {
        mIsDisable = iIs;
    }

	public virtual void Initialize()
	{
        mIsDisable = false;
		// The page step is the cell size, so Scroll_CellSize must equal the distance between
		// pages.
		Offset = Scroll_CellSize;
		
		Child_Count = transform.childCount;
		
		Button_Onoff();
	}
	
    void Start()
    {
        Transform temp = transform.parent;
        while(UI_Layer == null)
        {
            if(temp == null)
            {
                Debug.LogError("not found Layer");
                break;
            }

            // Names must match exactly; if no ancestor matches, an error is logged and ui_camera
            // stays null.
            if(temp.name == "UI Layer" || temp.name == "PopUp Layer")
            {
                UI_Layer = temp;
                ui_camera = UI_Layer.GetComponentInChildren<Camera>();
            }
            else
                temp = temp.parent;
        }
    }

	public abstract void OnBeginDrag(PointerEventData eventdata);
	public abstract void OnDrag(PointerEventData eventdata);
	public abstract void OnEndDrag(PointerEventData eventdata);

}
