/// <summary>
/// One tip page: its image path and the locale keys of its title, top, left and right labels.
/// </summary>
public class TipsData
{
	private string mImageName;
	private string mTitleLabel;
	private string mLabelTop;
	private string mLabelLeft;
	private string mLabelRight;

	public TipsData(string iImageName, string iTitleLabel, string iLabelTop, string iLabelLeft, string iLabelRight)
	{
		mImageName = iImageName;
		mTitleLabel = iTitleLabel;
		mLabelTop = iLabelTop;
		mLabelLeft = iLabelLeft;
		mLabelRight = iLabelRight;
	}

	public string GetImageName()
	{
		return mImageName;
	}

	public string GetTitleLabel()
	{
		return mTitleLabel;
	}

	public string GetLabelTop()
	{
		return mLabelTop;
	}

	public string GetLabelLeft()
	{
		return mLabelLeft;
	}

	public string GetLabelRight()
	{
		return mLabelRight;
	}
}
