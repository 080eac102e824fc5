/*
 * Copies the camera's rotation onto each listed object, or onto this object when the list is
 * empty. It only runs when LookAtCamera is called.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {

    public Camera m_Camera;
    public GameObject[] m_GameObjects;

    public void LookAtCamera() 
    {
        if (  m_GameObjects.Length > 0 ) 
        {
            foreach (GameObject gobj in m_GameObjects)
            { 
                gobj.transform.rotation = m_Camera.transform.rotation ;
            }
        }

        else 
        {
            transform.rotation = m_Camera.transform.rotation;
        }
    }
}
