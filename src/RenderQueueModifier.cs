/*
 * Each time it is enabled, sets the material render queue of every renderer in each group to that
 * group's m_Value and logs the value.
 */
using UnityEngine;

public class RenderQueueModifier : MonoBehaviour {

    [System.Serializable]
    public class RenderersList
    {
        public int m_Value;
        public Renderer[] m_Renderers;
    }
		
	public RenderersList[] m_RenderersLists ;

    void OnEnable()
    {
        foreach (RenderersList list in m_RenderersLists)
        {
            foreach (Renderer renderer in list.m_Renderers)
            {
                renderer.material.renderQueue = list.m_Value;
            }
            Debug.Log(list.m_Value);
        }
    }
}
