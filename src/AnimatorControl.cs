/*
 * Plays a legacy Animation component as an ordered sequence of parts, one per state whose name
 * lacks "UnityAux", while aux states sharing a part's name prefix are blended on top. Callers step
 * through parts, jump to a normalized position across the whole sequence, or play on from part to
 * part; a clip event added near each part's end reports completion back. Pausing zeroes state
 * speeds and sets the paused flag, and a dependent controller follows this one's position, pause
 * and stop. Initialize must build the part list first, so the playback methods call it when Awake
 * has not yet run.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatorControl : MonoBehaviour
{
    /// <summary>
    /// Set by Initialize, Pause and a finished non-looping part; cleared by Play and Unpause.
    /// </summary>
    bool paused;

    /// <summary>
    /// Names of the playable parts in the component's state order; part stepping, total time and
    /// frame counts all follow this order.
    /// </summary>
    List<string> animationClips;

    /// <summary>
    /// Name of the current part; empty means none chosen yet, so a forward step starts at the first
    /// part and a rewind at the last.
    /// </summary>
    string animationPlaying = string.Empty;

    public bool keepAnimationGoing;

    /// <summary>
    /// Effective state speed is animationSpeed times defaultAnimationSpeed; animationSpeed keeps
    /// the last velocity set, so Play and Unpause can restore it after Pause zeroes the states.
    /// </summary>
    public float defaultAnimationSpeed = 1;
    float animationSpeed = 1;

    /// <summary>
    /// Update and PlayAnimationAtNormalizedTime push this controller's normalized position to it,
    /// and Pause, Stop and a finished non-looping part are passed on to it.
    /// </summary>
    public AnimatorControl dependent;

    public bool setCameraLockOnPlay;

    /// <summary>
    /// When set, a part's end event starts the next part, so parts play in sequence;
    /// PlayAnimationPart clears it.
    /// </summary>
    bool playingWhole;

    public bool continueWhenOnce;

    /// <summary>
    /// Seconds of cross-fade between parts; zero or less switches parts at once.
    /// </summary>
    public float fadeTime;

    bool initialized;

    /// <summary>
    /// Part whose end event fired last; GetCurrentAnimationTime uses it to read a time of zero as
    /// the end of that part instead of its start.
    /// </summary>
    string justFinishedPlaying;

    private void Awake()
    {
        if (!initialized)
        {
            Initialize();
        }
    }

    void Update()
    {
        // Keeps the dependent at the same fraction of its own total length, e.g. 3 s into a 6 s
        // sequence puts the dependent at its halfway point.
        if (dependent != null && !paused && animation.isPlaying)
        {
            dependent.PlayAnimationAtNormalizedTime(GetCurrentAnimationTime() / GetTotalAnimationTime());
        }

        // A value above zero means DelayedPause is counting down; the initial -1 means none is
        // pending.
        if (delayedPauseTime > 0)
        {
            delayedPauseTime -= Time.deltaTime;
            if (delayedPauseTime <= 0)
            {
                Pause();
            }
        }
    }

    void Initialize()
    {
        initialized = true;
        animationClips = new List<string>();
        foreach (AnimationState state in animation)
        {
            if (!state.name.Contains("UnityAux"))
            {
                animationClips.Add(state.name);
            }
        }
        SetAnimationVelocity(1);
        // Autoplay is turned off and playback stopped so nothing runs until a part is requested;
        // paused starts true to match.
        GetComponent<Animation>().playAutomatically = false;
        GetComponent<Animation>().Stop();
        paused = true;
    }

    public void Play()
    {
        if (!initialized)
        {
            Initialize();
        }
        SetAnimationVelocity(animationSpeed);
        paused = false;
        // The first Play after Initialize begins the first part, while a Play after Pause only
        // restores the saved speed because states are still playing.
        if (!animation.isPlaying)
        {
            StartNextAnimationPart();
        }
        if (setCameraLockOnPlay)
        {
            SelectableObject sO = gameObject.GetComponent<SelectableObject>();
            if (sO != null && sO.cameraGuideForAnimation != null && sO.cameraTargetForAnimation != null)
            {
                Camera.main.GetComponent<CameraHover>().FollowAnimatedObject(sO.cameraGuideForAnimation, sO.cameraTargetForAnimation);
            }
        }
    }

    public void Pause()
    {
        if (!initialized)
        {
            Initialize();
        }
        // Speeds are zeroed instead of stopping, so each state keeps its time and Play or Unpause
        // resumes from there.
        foreach (AnimationState state in animation)
        {
            state.speed = 0;
        }
        paused = true;
        if (dependent != null)
        {
            dependent.Pause();
        }
    }

    float delayedPauseTime = -1f;
    public void DelayedPause()
    {
        // Update counts this down and calls Pause once roughly 0.03 s of frame time has passed.
        delayedPauseTime = 0.03f;
    }

    public void Unpause()
    {
        // Unlike Play, this never starts a part and does not run Initialize.
        paused = false;
        SetAnimationVelocity(animationSpeed);
        if (setCameraLockOnPlay)
        {
            SelectableObject sO = gameObject.GetComponent<SelectableObject>();
            if (sO != null && sO.cameraGuideForAnimation != null && sO.cameraTargetForAnimation != null)
            {
                Camera.main.GetComponent<CameraHover>().FollowAnimatedObject(sO.cameraGuideForAnimation, sO.cameraTargetForAnimation);
            }
        }
    }

    public void Stop()
    {
        if (!initialized)
        {
            Initialize();
        }
        // Stop rewinds the states, and clearing playingWhole ends any part-to-part chain.
        animation.Stop();
        if (dependent != null)
        {
            dependent.Stop();
        }
        playingWhole = false;
    }

    public void ForwardAnimation()
    {
        if (!initialized)
        {
            Initialize();
        }
        // With a single part, stepping wraps back to that same part, so the position is first set
        // to 1% of its length.
        if (animationClips.Count == 1)
        {
            PlayAnimationAtNormalizedTime(0.01f);
        }
        StartNextAnimationPart();
    }

    public void RewindAnimation()
    {
        if (!initialized)
        {
            Initialize();
        }
        if (animationClips.Count == 1)
        {
            PlayAnimationAtNormalizedTime(0.01f);
        }
        // Steps one part back, wrapping from the first to the last; e.g. with parts A, B, C,
        // playing A selects C.
        if (animationPlaying == string.Empty)
        {
            animationPlaying = animationClips[animationClips.Count - 1];
        }
        else
        {
            foreach (string state in animationClips)
            {
                if (state == animationPlaying)
                {
                    if (animationClips.IndexOf(state) != 0)
                    {
                        animationPlaying = animationClips[animationClips.IndexOf(state) - 1];
                    }
                    else
                    {
                        animationPlaying = animationClips[animationClips.Count - 1];
                    }
                    break;
                }
            }
        }
        PlayAnimationPart(animationPlaying);
    }

    public void StartNextAnimationPart()
    {
        if (!initialized)
        {
            Initialize();
        }
        // Steps one part forward, wrapping from the last to the first; e.g. with parts A, B, C,
        // playing C selects A.
        if (animationPlaying == string.Empty)
        {
            animationPlaying = animationClips[0];
        }
        else
        {
            // A current name not in the list finds no match, so the same name is played again.
            foreach (string state in animationClips)
            {
                if (state == animationPlaying)
                {
                    if (animationClips.IndexOf(state) != animationClips.Count - 1)
                    {
                        animationPlaying = animationClips[animationClips.IndexOf(state) + 1];
                    }
                    else
                    {
                        animationPlaying = animationClips[0];
                    }
                    break;
                }
            }
        }
        PlayAnimationPart(animationPlaying);
    }

    public void PlayAnimationPart(string name)
    {
        if (!initialized)
        {
            Initialize();
        }
        foreach (AnimationState state in animation)
        {
            if (state.name == name)
            {
                // The end event fires fadeTime before the clip ends, so a 4 s clip with a 0.5 s
                // fade fires at 3.5 s. It replaces the one an earlier play added, so each end is
                // handled once.
                state.clip.events = System.Array.FindAll(state.clip.events, e => e.functionName != "DoneAnimatingPart");
                state.clip.AddEvent(GetEndAnimationEvent(state.clip.length - fadeTime));
            }
        }

        animationPlaying = name;

        // Play switches at once; CrossFade blends this part in over fadeTime while others fade
        // out.
        if (fadeTime <= 0)
        {
            animation.Play(name);
        }
        else
        {
            animation.CrossFade(name, fadeTime);
        }

        // Aux states whose name begins with this part's name are blended in alongside it.
        foreach (AnimationState state in animation)
        {
            if (state.name.StartsWith(name) && state.name.Contains("UnityAux"))
            {
                animation.Blend(state.name);
            }
        }

        // A paused controller is resumed here; Play starts no other part because this one is now
        // playing.
        if (paused)
        {
            Play();
        }
        // Cleared so a single-part request stops at its end; PlayWholeAnimationFromPart sets it
        // again right after.
        playingWhole = false;
    }

    public void PlayWholeAnimationFromPart(string name)
    {
        PlayAnimationPart(name);
        playingWhole = true;
    }

    AnimationEvent GetEndAnimationEvent(float time)
    {
        AnimationEvent aniEvent = new AnimationEvent();
        aniEvent.functionName = "DoneAnimatingPart";
        aniEvent.time = time;
        return aniEvent;
    }

    /// <summary>
    /// Called by name from the end event that PlayAnimationPart adds to the clip.
    /// </summary>
    void DoneAnimatingPart()
    {
        justFinishedPlaying = animationPlaying;
        // Looping and ping-pong parts keep running, so only other wrap modes mark the controller
        // paused and pause the dependent.
        if (animation[animationPlaying].wrapMode != WrapMode.Loop &&
            animation[animationPlaying].wrapMode != WrapMode.PingPong)
        {
            paused = true;
            if(dependent!=null)
                dependent.Pause();
        }

        if (playingWhole)
        {
            StartNextAnimationPart();
            // Set again because the PlayAnimationPart call inside StartNextAnimationPart clears
            // it, which keeps the chain going.
            playingWhole = true;
        }
    }


    //Sets the animation velocity (in %), 1 is normal speed, 0 is paused and 2 is double speed
    public void SetAnimationVelocity(float velocity)
    {
        animationSpeed = velocity;

        foreach (AnimationState state in animation)
        {
            // E.g. velocity 2 with defaultAnimationSpeed 0.5 gives each state speed 1.
            state.speed = animationSpeed * defaultAnimationSpeed;
        }
    }

    //Returns the animation velocity (in %), 1 is normal speed, 0 is paused and 2 is double speed
    public float GetAnimationVelocity()
    {
        foreach (AnimationState state in animation)
        {
            // Reads only the first state, since SetAnimationVelocity gives every state the same
            // speed; after Pause this reports 0, and with no states it reports 1.
            return state.speed / defaultAnimationSpeed;
        }

        return 1;
    }
    //Returns the current frame within the total animation
    public float GetCurrentAnimationFrame()
    {
        // E.g. 1 s into a 4 s sequence of 120 frames gives frame 30.
        return (GetCurrentAnimationTime()) * GetTotalAnimationFrames() / GetTotalAnimationTime();
    }

    //Returns total animation duration
    public float GetTotalAnimationTime()
    {
        float total = 0;

        // Sums every part; aux states are skipped.
        foreach (AnimationState state in animation)
        {
            if (!state.name.Contains("UnityAux"))
                total += state.length;

        }

        return total;
    }

    public int GetTotalAnimationFrames()
    {
        if (!initialized)
        {
            Initialize();
        }
        // With no parts this returns 1 instead of 0.
        if (animationClips == null || animationClips.Count <= 0)
            return 1;
        int total = 0;
        foreach (string state in animationClips)
        {
            // Each part adds its frame count truncated to an integer, e.g. 30 fps times 2.51 s
            // adds 75.
            total += (int)(animation[state].clip.frameRate * animation[state].clip.length);
        }

        return total;
    }


    //Returns the current time within the total animation
    public float GetCurrentAnimationTime()
    {
        // No part chosen yet counts as the very start.
        if (animationPlaying == string.Empty)
        {
            return 0;
        }
        float ratioPosition = 0.0f;

        // Adds the full lengths of the parts before the current one, in list order.
        foreach (string state in animationClips)
        {
            if (animationPlaying == state)
            {
                break;
            }
            ratioPosition += animation[state].length;
        }

        // A time of zero means either not started or finished; if this part's end event fired
        // last, its whole length is counted, otherwise only the earlier parts are.
        if (animation[animationPlaying].time == 0.0f)
        {
            if (animationPlaying == justFinishedPlaying)
            {
                ratioPosition += animation[animationPlaying].length;
            }
            else
            {
                return ratioPosition;
            }
        }
        else
        {
            // For ping-pong the integer part of normalizedTime counts passes and odd passes run
            // backward, so the position is mirrored; e.g. length 2 at time 3 gives pass 1 and
            // position 2 - 1 = 1.
            if (animation[animationPlaying].wrapMode == WrapMode.PingPong)
            {
                int normal = (int)animation[animationPlaying].normalizedTime;
                if (normal % 2 == 0)
                {
                    ratioPosition += animation[animationPlaying].time % animation[animationPlaying].length;
                }
                else
                {
                    ratioPosition += animation[animationPlaying].length - (animation[animationPlaying].time % animation[animationPlaying].length);
                }
            }
            else
            {
                // Other modes take the time within the current pass, so a looping 2 s part at 5 s
                // counts as 1 s.
                ratioPosition += (animation[animationPlaying].time % animation[animationPlaying].length);
            }
        }

        return ratioPosition;
    }

    public void PlayAnimationAtNormalizedTime(float time)
    {
        if (!initialized)
        {
            Initialize();
        }
        // Clamped into the open range 0 to 1 so the target falls inside the sequence rather than
        // on its ends.
        if (time >= 1)
        {
            time = 0.9999f;
        }
        else if (time <= 0)
        {
            time = 0.001f;
        }

        string aniToPlay = string.Empty;

        // Converts the fraction to seconds across all parts, then subtracts each part's length
        // until the remainder fits one; e.g. parts of 2 s and 3 s with 0.5 give 2.5 s, so the
        // second part plays at 0.5 s.
        time *= GetTotalAnimationTime();

        foreach (string state in animationClips)
        {
            if (time < animation[state].length)
            {
                aniToPlay = state;
                break;
            }
            time -= animation[state].length;
        }

        // If no part holds the time, the first part plays from the leftover seconds; with no parts
        // nothing plays.
        if (aniToPlay == string.Empty)
        {
            if (animationClips.Count > 0)
            {
                PlayAnimationPart(animationClips[0]);
                animation[animationClips[0]].time = time;
                animationPlaying = animationClips[0];
            }
            return;
        }


        PlayAnimationPart(aniToPlay);
        animation[aniToPlay].time = time;
        animationPlaying = aniToPlay;
        // Aux states for this part get the same time so they stay aligned with it.
        foreach (AnimationState state in animation)
        {
            if (state.name.StartsWith(aniToPlay) && state.name.Contains("UnityAux"))
            {
                animation[state.name].time = time;
            }
        }

        // Moves the dependent to this controller's resulting fraction, as Update does each frame.
        if (dependent != null)
            dependent.PlayAnimationAtNormalizedTime(GetCurrentAnimationTime() / GetTotalAnimationTime());
    }

    public string GetAnimationPlaying()
    {
        return animationPlaying;
    }

    public void Reload()
    {
        // Afterwards GetCurrentAnimationTime returns 0 and currentAnimation returns null.
        animationPlaying = string.Empty;
    }

    public AnimationState currentAnimation()
    {
        if (animationPlaying.Equals(string.Empty))
        {
            return null;
        }
        return animation[animationPlaying];
    }

    public bool IsPlaying()
    {
        // Reflects the paused flag only, not whether any state is advancing.
        return !paused;
    }

    public static AnimatorControl FindControler(Transform target)
    {
        AnimatorControl ctrl = null;
        // Checks target first, then each parent in turn; returns null when none up to the root has
        // one.
        while (ctrl == null && target != null)
        {
            ctrl = target.GetComponent<AnimatorControl>();
            target = target.parent;
        }
        return ctrl;
    }
}
