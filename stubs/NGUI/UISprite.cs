// Stand-in for NGUI's UISprite: holds its sprite name and fill amount; nothing is drawn.
public class UISprite : UIWidget
{
	protected string	mSpriteName	= "";
	protected float		mFillAmount	= 1f;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = value; } }
}
