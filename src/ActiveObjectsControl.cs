/*
 * Switches a set of child objects on or off from a tween's current mark: Start hands the mark list
 * to the base tween, and Calculate applies the mark's active flag.
 */
using UnityEngine;
using System.Collections.Generic;


public class ActiveObjectsControl : Tween
{
    public GameObject[] childrenToControl;
    public List<ActiveControlMark> marks;
    bool firstPassDone;
    bool lastPassValue;

    void Start()
    {
        _marks = marks;
        base.Start();
    }

    override public void Calculate()
    {
        // Acts on the first pass and afterwards only when the flag changes, so objects are not set
        // on every call.
        if (!firstPassDone || ((ActiveControlMark)currentMark).goActive != lastPassValue)
        {
            firstPassDone = true;
            foreach( GameObject go in childrenToControl)
            {
                go.SetActive(((ActiveControlMark)currentMark).goActive);
            }
            lastPassValue = ((ActiveControlMark)currentMark).goActive;
        }
    }

    override public void Idle() { }
}

[System.Serializable]
public class ActiveControlMark : TweenMark
{
    public bool goActive;
}
