/*
 * On enable, moves this object's renderer to the named sorting layer and order, then logs both.
 */
using UnityEngine;

public class SortingLayerModifier : MonoBehaviour {

    public string m_SortingLayer;
    public int m_OrderInLayer;

    void OnEnable()
    {
        renderer.sortingLayerName = m_SortingLayer;
        renderer.sortingOrder = m_OrderInLayer;
        Debug.Log(m_SortingLayer + " at position " + m_OrderInLayer);
    }
}
