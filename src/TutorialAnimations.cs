/*
 * Sets the named clip's speed and plays the default animation on wake, only when Speed is
 * positive.
 */
using UnityEngine;

public class TutorialAnimations : MonoBehaviour
{
    public string AnimationClipName;
    public string NextTutorialName;
    public float Speed;

    private void Awake()
    {
        if (Speed > 0)
        {
            animation[AnimationClipName].speed = Speed;
            animation.Play();
        }
    }
}
