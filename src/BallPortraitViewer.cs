/*
 * Holds the camera, ring root and portrait images on the loaded prefab and hands them to
 * BallPortraitController through getters.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallPortraitViewer : MonoBehaviour
{
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private Transform _portraitRoot;
    [SerializeField]
    private Image[] _portraits = new Image[3];

    public Camera GetCamera() { return _camera; }
    public Transform GetPortraitRoot() { return _portraitRoot; }
    public Image[] GetPortraits() { return _portraits; }
}
