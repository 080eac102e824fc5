using UnityEngine;

/// <summary>
/// With bAnimator set, the Animator on this object is turned off on low-end devices.
/// </summary>
public class QualityExecute : MonoBehaviour {
	
	public bool bAnimator; // you can add more in here if need to.
	
	void Awake(){
		// turn off animator if low end
		if(bAnimator && Singleton<QualityManager>.Instance.IsLowEndDevice() && gameObject.GetComponent<Animator>() != null){
			gameObject.GetComponent<Animator>().enabled = false;
		}
	}
	
}
