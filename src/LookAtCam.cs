/*
 * Copies the camera manager's rotation once each time this object is enabled.
 */
using UnityEngine;

public class LookAtCam : MonoBehaviour {
    void OnEnable(){
        transform.rotation = Singleton<CameraManager>.Instance.transform.rotation;
    }
}
