/*
 * Holds the alpha range that VisibilityControl fades between across a mark's frames.
 */
using System;

[Serializable]
public class VisibilityMark : TweenMark
{
    public float startAlpha;
    public float endAlpha;
}
