/*
 * In Awake, loads a named Sprite from Resources into the assigned SpriteRenderer.
 */
using UnityEngine;

public class fixSprite: MonoBehaviour {
	public SpriteRenderer m_SpriteRenderer; 
	// Use this for initialization
	public void Awake () {

		m_SpriteRenderer.sprite = Resources.Load("logoNordatia",typeof (Sprite)) as Sprite;
	}
}
