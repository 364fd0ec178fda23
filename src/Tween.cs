using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An abstract tweening class that controls and applies various properties to a game object
/// during certain point in an animation
/// <remarks>
/// <para>
/// GetDeviation() - Works with the help of the FrameToPercent() method. The purpose of this method is to
/// determine where in the current mark the current animation percent lies, divided by the difference
/// in percentages of the start and end frames of the mark.
/// Use this method to apply curves and deviations via a float, a perfect example would be
/// ColorControl.Calculate().
/// </para>
/// <para>
/// GetTotalNumberOfFrames() - returns a float with the total number of available frames in a currently
/// running animation state.
/// </para>
/// </remarks>
/// </summary>
public abstract class Tween : MonoBehaviour
{
    /// <summary>
    /// Looked up from the transform in Start when left empty.
    /// </summary>
    public AnimatorControl animatorControl;
    /// <summary>
    /// Subclasses put their typed mark list here before base.Start; it is the same list, so time
    /// shifts from AdjustLoop change the subclass's marks.
    /// </summary>
    protected IList _marks = new List<TweenMark>();
    protected IList _currentMarks = new List<TweenMark>();
    protected TweenMark currentMark;
    private float lastAnimationPercent;
    private float epsilon;

    protected float totalFrames;

    private List<float> _restartTimes;
    /// <summary>
    /// Static, so shared by every Tween; each FixedUpdate overwrites them, and GetDeviation reads
    /// what the last writer left.
    /// </summary>
    private static float currentAnimationPercent;
    private static float currentFrameToPercent;
    private static float animFrame;
    /// <summary>
    /// The loop range in frames; unless loopTo exceeds loopFrom, Start turns looping off.
    /// </summary>
    public float loopFrom;
    public float loopTo;
    private float loopSize;
    private float offset;

    /// <summary>
    /// When set, Calculate runs only while the animator plays; marks are still tracked.
    /// </summary>
    public bool onlyWhenPlaying;

    /// <summary>
    /// Calculate is the main driver method of the Tween class. Here developer will write
    /// that code which is not as trivial as endFrame/increamentFrame. var percentageCompleted = GetDeviation(); is the bread and butter of this method.
    /// This effectively drives frame-rate independent animations drawn from marks.
    /// </summary>
    public abstract void Calculate();

    /// <summary>
    /// Called when no mark is active any more after one was
    /// </summary>
    public abstract void Idle();

    #region Lifecycle methods

    protected void Start()
    {
        if (animatorControl == null)
        {
            animatorControl = AnimatorControl.FindControler(transform);
        }

        // Read once; every frame-to-percent conversion divides by this.
        totalFrames = animatorControl.GetTotalAnimationFrames();

        //run through entire marks list. test for a mark that starts at animation start
        foreach (TweenMark mark in _marks)
        {
            // The first mark starting at frame 0 is applied at once, so the opening state shows
            // before any FixedUpdate; a targeted mark counts only if its clip is current.
            // currentMark is cleared again so FindMark does not call Idle for it.
            if (mark.targetAnimation.Equals(string.Empty))
            {
                if (mark.startTime == 0)
                {
                    currentMark = mark;
                    Calculate();
                    currentMark = null;
                    break;
                }
            }

            else
            {
                if (animatorControl.currentAnimation() != null && animatorControl.currentAnimation().name.Equals(mark.targetAnimation) && mark.startTime == 0)
                {
                    currentMark = mark;
                    Calculate();
                    currentMark = null;
                    break;
                }
            }
        }

        if (loopTo <= loopFrom)
        {
            loopFrom = loopTo = loopSize = 0;
        }
        else
        {
            float firstFrame = 1000000;
            float lastFrame = -1000000;

            //determine the first and last frames in the list of marks
            foreach (TweenMark mark in _marks)
            {
                if (mark.startTime < firstFrame)
                {
                    firstFrame = mark.startTime;
                }
                if (mark.endTime > lastFrame)
                {
                    lastFrame = mark.endTime;
                }
            }

            // Marks spanning frames 0 to 40 give loopSize 40.
            loopSize = lastFrame - firstFrame;
            AdjustLoop();
        }
    }

    #endregion


    #region Methods

    //WRAPPERS START
    private float GetCurrentAnimationPercent()
    {
        // Untargeted marks use the whole timeline; targeted ones use the current clip wrapped by
        // its length, or 0 with no clip. The branch follows the mark active from the previous
        // step.
        if (currentMark == null || currentMark.targetAnimation.Equals(string.Empty))
        {
            return animatorControl.GetCurrentAnimationTime() / animatorControl.GetTotalAnimationTime();
        }
        else
        {
            if (animatorControl.currentAnimation() == null)
            {
                return 0;
            }
            else
            {
                return (animatorControl.currentAnimation().time % animatorControl.currentAnimation().length) / animatorControl.currentAnimation().length;
            }
        }
    }

    private float FrameToPercent(float frame)
    {
        if (currentMark == null || currentMark.targetAnimation.Equals(string.Empty))
        {
            return frame / totalFrames;
        }
        else
        {
            if (animatorControl.currentAnimation() == null)
            {
                return 0;
            }
            else
            {
                return frame / totalFrames;
            }
        }
    }

    //WRAPPERS END
    //minot replacement methods to has information aboput the current animation and not the whole timeline
    private float GetCurrentAnimationPercentRelative()
    {
        if (animatorControl.currentAnimation() == null)
        {
            return 0;
        }
        else
        {
            float raw = animatorControl.currentAnimation().time /
                        animatorControl.currentAnimation()
                                       .length;
            // This gives the fraction within the current loop, in 0 to 1: raw 2.3 gives 0.3 and
            // raw 2.7 gives 0.7.
            return raw - Mathf.Floor(raw);
        }
    }

    private float FrameToPercentRelative(float frame)
    {
        if (animatorControl.currentAnimation() == null)
        {
            return 0;
        }
        else
        {
            return frame / totalFrames;

        }
    }

    private void SetEpsilon()
    {
        epsilon = GetCurrentAnimationPercent() - lastAnimationPercent;
        lastAnimationPercent = GetCurrentAnimationPercent();
    }

    private void AdjustLoop()
    {
        if (loopSize != 0)
        {
            // With loopFrom 10, loopSize 40 and frame 95, 85/40 truncates to 2, so newOffset is
            // 90. Offset starts at 0, so before the first loop the marks still shift by loopFrom.
            float loopsPassed = (animFrame - loopFrom);
            loopsPassed = ((int)(loopsPassed / loopSize));

            var newOffset = loopsPassed * loopSize + loopFrom;
            if (newOffset != offset)
            {
                // Mark times are rewritten in place; offset holds the shift already applied, so
                // each call adds only the difference.
                foreach (TweenMark mark in _marks)
                {
                    mark.startTime += (newOffset - offset);
                    mark.endTime += (newOffset - offset);
                }
                offset = newOffset;
            }
        }
    }

    protected void SetRestarts(List<float> restarts)
    {
        _restartTimes = restarts;
    }

    //this method will loop through all the marks and find the current mark
    private void FixedUpdate()
    {
        currentAnimationPercent = this.GetCurrentAnimationPercent();

        // 0.25 of 120 frames is frame 30.
        animFrame = currentAnimationPercent * totalFrames;
        if (_restartTimes != null)
        {
            animFrame = ClampTime(animFrame);
        }

        if (animatorControl == null)
        {
            return;
        }
        
        // Past loopTo this tween stops: no mark search, no Calculate, no loop shift.
        if (loopSize > 0 && animFrame > loopTo)
        {
            return;
        }
        FindMark();

        if (currentMark != null)
        { //animation IS playing
            if (!onlyWhenPlaying || animatorControl.IsPlaying())
            {
                Calculate();
            }
        }
        // Marks shift only after this step's Calculate, so the current mark keeps its times for
        // this step.
        AdjustLoop();
    }

    private void FindMark()
    {
        TweenMark marked = null;

        foreach (TweenMark mark in _marks)
        {
            if (mark.targetAnimation == string.Empty)
            {
                // Bounds are exclusive: frames exactly on startTime or endTime match nothing. With
                // overlaps the first mark in the list wins.
                if (animFrame > mark.startTime && animFrame < mark.endTime)
                {
                    marked = mark;
                    break;
                }
            }
            else
            {
                // Targeted marks compare the clip's relative position, widened by epsilon on both
                // sides, and need the clip name to match.
                if (GetCurrentAnimationPercentRelative()
                    + epsilon > FrameToPercentRelative(mark.startTime) &&
                    GetCurrentAnimationPercentRelative()
                    - epsilon < FrameToPercentRelative(mark.endTime) &&
                    animatorControl.currentAnimation().name ==
                    mark.targetAnimation)
                {
                    marked = mark;
                    break;
                }
            }
        }

        //state palyed now and also in the last frame set to default values
        if (marked == null)
        {
            // As the last mark is left, one last Calculate puts the tween on its end values (its
            // start values when left backwards), then Idle runs once; clearing it keeps
            // FixedUpdate from calculating that mark again past its end.
            if (currentMark != null)
            {
                Calculate();
                Idle();
                currentMark = null;
            }
        }
        else
        {
            currentMark = marked;
        }
    }

    /// <summary>
    /// This method offsets the animation time frames because of running it many time over 
    /// between bombing run restarts. So this effectively lets the mark remain only visible
    /// when an animation is in its present ticking frames so that the overlap over with the previous restarts
    /// marks doesn't happen
    /// </summary>
    /// <param name="frame">time frame at the current moment</param>
    /// <returns>the frame relative to the last restart</returns>
    public float ClampTime(float frame)
    {
        float minTime = 0;
        // The loop walks the list in order and stops at the first restart above the frame;
        // minTime is the last restart passed before that, or 0.
        foreach (float time in _restartTimes)
        {
            if (frame >= time)
            {
                minTime = time;
            }
            else
            {
                break;
            }
        }

        return frame - minTime;
    }

    /// <summary>
    /// Returns how far the animation has progressed within the current mark
    /// </summary>
    /// <returns>the progress within the current mark, 0 if there is no current mark</returns>
    public float GetDeviation()
    {
        if (currentMark == null)
            return 0;

        // Marks at frames 30 to 60 of 120 span 0.25 to 0.5, so at 0.375 this gives 0.125 / 0.25 =
        // 0.5. The result is clamped to 0..1, so past the end it gives 1.
        return Mathf.Clamp((currentAnimationPercent - FrameToPercent(currentMark.startTime))
        /
         (FrameToPercent(currentMark.endTime) - FrameToPercent(currentMark.startTime)), 0f, 1);
    }

    /// <summary>
    /// returns the total number of frames including the offset for custom aminations
	/// </summary>
	/// <returns>number of tame frames fro the current running animation</returns>
	public float GetTotalNumberOfFrames()
	{
	    return totalFrames;
	}
    #endregion

}

/// <summary>
/// Holds the start and end frames of an animated change and the animation it targets
/// </summary>
[Serializable]
public class TweenMark
{
    /// <summary>
    /// Frames, divided by total frames to get percents; AdjustLoop may move them at runtime. An
    /// empty targetAnimation means the whole timeline.
    /// </summary>
    public float startTime;
    public float endTime;
    public string targetAnimation = string.Empty;
}
