/*
 * Picks which named part an AnimatorControl plays from a numeric level: each state accepts a level
 * range and names the state to move to below or above it. Start finds the controller on this
 * object or a parent, removes itself when no states are set, and plays the start state.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationJumper : MonoBehaviour
{
    public AnimatorControl animatorControl;

    public int currentState;
    public int startState;
    [System.Serializable]
    public class StateHolder
    {
        public string animationName = "Take 001";
        public int minLevel;
        public int maxLevel;
        public int nextAnimation;
        public int previousAnimation;
    }
    public List<StateHolder> states = new List<StateHolder>();

    void Start()
    {
        if (animatorControl == null)
        {
            animatorControl = AnimatorControl.FindControler(transform);
        }
        if (states.Count == 0)
        {
            Debug.LogWarning("No State registered!");
            Destroy(this);
            return;
        }
        currentState = startState;
        animatorControl.PlayAnimationPart(states[currentState].animationName);
    }

    public void LevelChange(int level)
    {
        StateHolder current = states[currentState];
        // A level inside the range changes nothing; e.g. with range 2 to 5, level 7 moves to
        // nextAnimation and level 1 to previousAnimation.
        if (level < current.minLevel)
        {
            currentState = current.previousAnimation;
        }
        else if (level > current.maxLevel)
        {
            currentState = current.nextAnimation;
        }
        else return;
        Play();
    }

    void Play()
    {
        // Out-of-range indexes are clamped, e.g. nextAnimation 5 with three states plays state 2.
        if (currentState < 0)
        {
            currentState = 0;
        }
        else if (currentState >= states.Count)
        {
            currentState = states.Count - 1;
        }
        animatorControl.PlayAnimationPart(states[currentState].animationName);
    }

    void Reset()
    {
        currentState = startState;
    }
}
