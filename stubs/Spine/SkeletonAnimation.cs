// Stand-in for spine-unity's SkeletonAnimation (global): no rendering; the animation name and loop flag go to its AnimationState.
using System;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public bool loop;
    public float timeScale = 1;

    private string animationName;

    // Made on first use, so a clone never shares its original's state.
    [NonSerialized]
    private Spine.AnimationState animationState;

    public Spine.AnimationState state
    {
        get
        {
            if (animationState == null)
            {
                animationState = new Spine.AnimationState();
            }
            return animationState;
        }
    }

    public string AnimationName
    {
        get { return animationName; }
        set
        {
            animationName = value;
            state.SetAnimation(value, loop);
        }
    }

    // Starts the current animation again from its first frame.
    public void Reset()
    {
        if (!string.IsNullOrEmpty(animationName))
        {
            state.SetAnimation(animationName, loop);
        }
    }
}
