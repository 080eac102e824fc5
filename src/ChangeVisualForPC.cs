/*
 * Sets this object's UISprite to the sprite named m_NamePC, or to "icoPC" when the name is empty.
 */
using UnityEngine;

public class ChangeVisualForPC : MonoBehaviour 
{
	public string	m_NamePC;

	void Start () 
	{
		if(m_NamePC == string.Empty)
		{
			GetComponent<UISprite>().spriteName = "icoPC";
		}
		else
		{
			GetComponent<UISprite>().spriteName = m_NamePC;
		}
	}
}
