/*
 * Moves this object along the line between two positions as a tween advances: each
 * AnimateCenterMark holds a start and end point, and Calculate places the object at the fraction
 * GetDeviation returns, axis by axis. Start hands the mark list to the base tween before starting
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HiddenObj
{
    public GameObject obj;
    public string animationPart;
}

public class CenterAnimationControl : Tween
{
    public List<AnimateCenterMark> marks;

    GameObject objectCenter; 

    Vector3 tempPosVector;

    bool lastPassValue;

    void Start()
    {
        objectCenter = gameObject;
        _marks = marks;
        base.Start();
    }

    override public void Calculate()
    {
        AnimateCenterMark mark = (AnimateCenterMark)currentMark;

        // The current position is only a starting copy; all three axes are overwritten below.
        tempPosVector = objectCenter.transform.position;

        float deviation = GetDeviation();

        print(deviation);

        //calculates x
        if (mark.startPos.x > mark.endPos.x)
        {
            // Both branches give start plus (end minus start) times deviation; e.g. start 4, end 0
            // and deviation 0.25 give 3.
            tempPosVector.x = mark.startPos.x - (mark.startPos.x - mark.endPos.x) * deviation;
        }
        else
        {
            tempPosVector.x = mark.startPos.x + (mark.endPos.x - mark.startPos.x) * deviation;
        }

        //calculates y
        if (mark.startPos.y > mark.endPos.y)
        {
            tempPosVector.y = mark.startPos.y - (mark.startPos.y - mark.endPos.y) * deviation;
        }
        else
        {
            tempPosVector.y = mark.startPos.y + (mark.endPos.y - mark.startPos.y) * deviation;
        }

        //calculates z
        if (mark.startPos.z > mark.endPos.z)
        {
            tempPosVector.z = mark.startPos.z - (mark.startPos.z - mark.endPos.z) * deviation;
        }
        else
        {
            tempPosVector.z = mark.startPos.z + (mark.endPos.z - mark.startPos.z) * deviation;
        }

        // The new position is written back once, after all three axes are computed.
        objectCenter.transform.position = tempPosVector;

    }

    override public void Idle()    {    }


}

[System.Serializable]
public class AnimateCenterMark : TweenMark
{
    public Vector3 startPos;
    public Vector3 endPos;
}
