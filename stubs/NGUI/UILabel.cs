// Stand-in for NGUI's UILabel: holds its text and font size; nothing is drawn.
public class UILabel : UIWidget
{
	protected string	mText		= "";
	protected int		mFontSize	= 16;

	public string text { get { return mText; } set { mText = value; } }

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}
