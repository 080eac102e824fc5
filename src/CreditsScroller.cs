/*
 * Loops a UILabel upward through its panel's box collider. It moves from just below the window to
 * just above it and then wraps back to the start.
 */
using UnityEngine;

public class CreditsScroller : MonoBehaviour 
{
	private UILabel oTextLabel;

	private float mTextSize;
	private float mWindowSize;
	private float mScrollPercent;
	
	private Transform _transform;
	private Vector2 mCenterPos = Vector2.zero;
	private Vector3 mTextPos = Vector3.zero;
	
	private float mScrollSpeed = 0.05f;
	// Use this for initialization
	void Start () 
	{
		oTextLabel = GetComponent<UILabel>();
		mTextSize = oTextLabel.height * transform.localScale.y;
		Debug.Log("mTextSize : " + mTextSize);

		mWindowSize = (oTextLabel.panel.collider as BoxCollider).size.y;
		mCenterPos = (oTextLabel.panel.collider as BoxCollider).center;
		
		_transform = transform;
		mTextPos.z = _transform.localPosition.z;
		
		SetScrollPos();
	}
	
	private void SetScrollPos()
	{
		// Example with text 400, window 200 and center 0: at percent 0, y is -300, so the text's
		// top sits at the window bottom, -100. At percent 1, y is 300, so the text's bottom sits
		// at the window top.
		float mInitPos = -(mTextSize/2 + mWindowSize/2);
		float mFinalPos = (mTextSize + mWindowSize) * mScrollPercent;
		mTextPos.y = mInitPos + mFinalPos + mCenterPos.y;
		_transform.localPosition = mTextPos; 
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A speed of 0.05 per second gives a 20-second loop.
		mScrollPercent += mScrollSpeed * Time.deltaTime;
		
		if(mScrollPercent > 1.0f)
		{
			mScrollPercent = 0.0f;
		}
		
		SetScrollPos();
	}
}
