/*
 * Holds inspector references for one color entry, with buy and preview buttons, sprites and cost
 * label; it has no logic of its own.
 */
using UnityEngine;

public class ColorDisplay : MonoBehaviour 
{
	public GameObject	m_Button_Buy_GO;
	public MenuButton	m_Button_Buy;
	
	public GameObject	m_Button_Preview_GO;
	public MenuButton	m_Button_Preview;
	
	public GameObject	m_IconPreview;
	public UISprite		m_ColorSprite;

	public UILabel		m_Cost;
	
	public UISprite		m_FrameSprite;
}
