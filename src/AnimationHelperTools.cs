using UnityEngine;

// Helpers for legacy Animation components.
public static class AnimationHelperTools
{
    // Stops the animation and puts it back to its first frame, ready to play again.
    public static void ResetAnimation(Animation animation, string clipName)
    {
        if (animation == null)
        {
            return;
        }
        animation.Stop();
        animation.Rewind();
    }

    public static void ResetAnimation(Animation animation, AnimationClip clip)
    {
        ResetAnimation(animation, clip != null ? clip.name : null);
    }
}
