/*
 * Swaps the target renderer's main texture through a list of steps as time passes. With
 * relativeTime each step's time is its duration, otherwise the time the step ends; Start derives
 * the total length from that, and Step moves a clock forward each frame and shows the step
 * covering it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureAnimation : MonoBehaviour
{
    public List<TextureToken> steps = new List<TextureToken>();
    public bool loop;
    public bool autoPlay;
    private bool playing;
    public bool relativeTime;
    private float currTime;
    public Renderer target;

    [System.Serializable]
    public class TextureToken
    {
        public Texture image;
        public float time;
    }

    private float totalTime;

    private void Start()
    {
        currTime = 0;

        if (target == null)
            target = GetComponent<Renderer>();

        if (target == null || steps.Count == 0)
        {
            Destroy(this);
            return;
        }

        totalTime = 0;

        if (relativeTime)
        {
            //sum all the times 
            foreach (TextureToken t in steps)
                totalTime += t.time;
        }
        else
        {
            // In absolute mode the last step's time is taken as the whole length.
            totalTime = steps[steps.Count - 1].time;
        }

        if (autoPlay)
        {
            SetState(0);
            Play();
        }
    }

    private void Update()
    {
        if (playing)
            Step();
    }

    void Play()
    {
        currTime = 0;
        playing = true;
    }

    void Step()
    {
        currTime += Time.deltaTime;
        if (currTime > totalTime)
        {
            if (loop)
            {
                // Wrapping keeps the overflow: length 2 and clock 2.3 give 0.3.
                currTime = currTime % totalTime;
            }
            else
            {
                playing = false;
            }
        }
        float s = 0;
        for (int i = 0; i < steps.Count; i++)
        {
            if (relativeTime)
                s += steps[i].time; //accumulate  time
            else
                s = steps[i].time; // use absolute

            // Picks the first step whose end is past the clock: relative times 1, 1, 1 with clock
            // 1.5 reach 2 at step 1.
            if (s > currTime)
            {
                SetState(i);
                return;
            }
        }
    }

    public void SetState(int step)
    {
        if (steps.Count == 0)
            return;
        step = Mathf.Clamp(step, 0, steps.Count - 1);
        target.material.mainTexture = steps[step].image;
    }
}
