/*
 * Static helpers that treat an Animation's clips as an ordered list. SetAnimation swaps the clip
 * at one position while keeping the others in order, and GetAnimationByIndex reads a state by
 * position.
 */
using UnityEngine;

public class NgAnimation
{
    static public AnimationClip SetAnimation(Animation tarAnimation, int tarIndex, AnimationClip srcClip)
    {
        int i = 0;
		// This holds the clips after tarIndex. For example, with 4 clips and tarIndex 1 it has
		// length 2, and the final order becomes clip0, srcClip, clip2, clip3.
		AnimationClip[] arClip = new AnimationClip[tarAnimation.GetClipCount() - tarIndex - 1];
        foreach (AnimationState state in tarAnimation)
        {
            if (tarIndex == i)
            {
                tarAnimation.RemoveClip(state.clip);
                i++;
                continue;
            }

            if (tarIndex < i)
            {
                arClip[i - tarIndex - 1] = state.clip;
                tarAnimation.RemoveClip(state.clip);
            }

            i++;
        }

        tarAnimation.AddClip(srcClip, srcClip.name);

        for (int j = 0; j < arClip.Length; j++)
        {
            tarAnimation.AddClip(arClip[j], arClip[j].name);
        }

        return srcClip;
    }

    static public AnimationState GetAnimationByIndex(Animation anim, int nIndex)
    {
        int i = 0;
        foreach (AnimationState state in anim)
        {
            if (i == nIndex)
            {
                return state;
            }

            i++;
        }

        // Reached when nIndex is negative or not less than the clip count.
        return null;
    }
}
