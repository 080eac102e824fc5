using UnityEngine;

// Allow us to use Animation with AnimationClip instead of string
// This prevents from using strings that can be misinterpreted.
// Using AnimationClip, similar to actionscript, gives you an indentifier you can now Find
public static class AnimationExtensions
{
    /// <summary>
    /// Plays by clip name and does nothing if the animation or clip is null, so unassigned clips
    /// are ignored.
    /// </summary>
    public static void Play(this Animation i_Animation, AnimationClip i_AnimationClip)
    {
        if (i_Animation != null && i_AnimationClip != null)
            i_Animation.Play(i_AnimationClip.name);
    }

    public static void PlayQueued(this Animation i_Animation, AnimationClip i_AnimationClip)
    {
        if (i_Animation != null && i_AnimationClip != null)
            i_Animation.PlayQueued(i_AnimationClip.name);
    }

    public static void CrossFade(this Animation i_Animation, AnimationClip i_AnimationClip, float i_FadeLength)
    {
        if (i_Animation != null && i_AnimationClip != null)
            i_Animation.CrossFade(i_AnimationClip.name, i_FadeLength);
    }
}
