/*
 * Direction of a scene transition: fading in or fading out.
 */
using UnityEngine;

public enum TransitionType
{
    FadeIn,
    FadeOut
}
