/*
 * Relays OnFinish to the CutSceneViewer found on this object or a parent in Awake, and does
 * nothing if there is none.
 */
using UnityEngine;

public class CutSceneViewerEventReceiver : MonoBehaviour
{
	private CutSceneViewer _cutSceneViewer;

	public void OnFinish()
	{
		if (null != this._cutSceneViewer)
		{
			this._cutSceneViewer.OnFinish();
		}
	}

	private void Awake()
	{
		this._cutSceneViewer = this.transform.GetComponentInParent<CutSceneViewer>();
	}
}
