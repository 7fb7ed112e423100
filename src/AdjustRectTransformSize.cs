/*
 * Keeps this object's width equal to the horizontal space left in the TotalWidth rect after
 * SpectTarget's width, both rects' anchored X offsets and Spacing. Update recomputes it only when
 * SpectTarget's width differs from the width recorded by the last SetSize call.
 */
using UnityEngine;

public class AdjustRectTransformSize : MonoBehaviour
{
    #region Variable
    public RectTransform TotalWidth;
    public RectTransform SpectTarget;
    public float Spacing;

    private RectTransform mRectTransform;
    private float mWidth;
    #endregion

    #region Method
    public void SetSize(float iTotalWidth, float iWidth, float iSpace)
    {
        // Example: SetSize(650, 200, 10) gives a width of 650 - 210 = 440; a negative total counts
        // as its absolute value.
        float totalw = Mathf.Abs(iTotalWidth);
        float valw = iWidth + iSpace;

        float width = totalw - valw;

        mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

        // Recording the target width lets Update skip every frame until that width changes.
        mWidth = iWidth;
    }

    private void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (SpectTarget.sizeDelta.x == mWidth)
        {
            return;
        }

        // Example: container 800 wide, target at x -100, this rect at x 50, so the value passed is
        // 800 - 150 = 650.
        float totalW = TotalWidth.sizeDelta.x - (Mathf.Abs(SpectTarget.anchoredPosition.x) + Mathf.Abs(mRectTransform.anchoredPosition.x));
        SetSize(totalW, SpectTarget.sizeDelta.x, Spacing);
    }
    #endregion
}
