/*
 * Animation event target that plays the 3D footstep sound at this object.
 */
using UnityEngine;

public class SoundAnimPlayer : MonoBehaviour {
    public void StepSounds()
    {
        Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.mi_pl_footsteps, gameObject);
    }
}
