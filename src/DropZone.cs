/*
 * Drop target that forwards an item entering or leaving it to In and Out callbacks set by its
 * owner, passing itself so one handler can serve several zones. Start looks up the UI layer and
 * its camera through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DropZone : MonoBehaviour {
	public delegate void Drop_CallBack(DropZone dropzone, BaseItemFrame dropobject);
	
	public Drop_CallBack In_drop_callback;
	public Drop_CallBack Out_drop_callback;

	GameObject Drop_Object;
	
	Transform UI_Layer;
	Camera ui_camera;
	

	float aspect = 720.0f / Screen.width;	// 비율

	void Start () 
	{
		UI_Layer = UIManager.Instance.UILayer;
		ui_camera = UI_Layer.FindChild("UI Camera").GetComponent<Camera>();
	}

	public void In_Drop(BaseItemFrame drop_object)
	{
		// Called with no null check, so both callbacks must be assigned before drops are reported.
		In_drop_callback(this,drop_object);
	}

	public void Out_Drop(BaseItemFrame drop_object)
	{
		Out_drop_callback(this,drop_object);
	}
	
	public void Clear()
	{
		// Child 0 is destroyed each pass because DestroyImmediate removes it at once and the rest
		// shift down.
		int child_count = transform.childCount;
		for(int i=0;i<child_count;i++)
		{
			DestroyImmediate(transform.GetChild(0).gameObject);
		}
	}
}
