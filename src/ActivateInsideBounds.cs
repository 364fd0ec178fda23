/*
 * Toggles two object lists as a bounds check reports its state: inside, toActivate objects are
 * enabled and toDeactivate ones disabled; outside, both lists are flipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateInsideBounds : CheckInsideBounds
{
    public bool reverse;

    public List<GameObject> toActivate = new List<GameObject>();
    public List<GameObject> toDeactivate = new List<GameObject>();

    protected override void InsideBounds()
    {
        SetActive(true);
    }

    protected override void OutsideBounds()
    {
        SetActive(false);
    }

    void SetActive(bool active)
    {
        foreach (GameObject go in toActivate)
        {
            go.SetActive(active);
        }
        foreach (GameObject go in toDeactivate)
        {
            go.SetActive(!active);
        }
    }
}
