/*
 * Copies the animation clips of an animator's runtime controller into a new list, or returns an
 * empty list when no controller is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public static class DebugUtils
{
    public static List<AnimationClip> AnimClipList(Animator animator)
    {
        var clips = new List<AnimationClip>();

        if( animator.runtimeAnimatorController != null )
            foreach (var it in animator.runtimeAnimatorController.animationClips) {
	            clips.Add(it);
	        }

        return clips;
    }
}
