/*
 * Keeps its delayed messages stopped from the start and calls Reset on every one when OnMoverEnd
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoverEndMessageRelay : MonoBehaviour
{
    public List<DelayedMessage> messagers = new List<DelayedMessage>();

    private void Start()
    {
        // With an empty list the component removes itself.
        if (messagers.Count == 0)
        {
            Destroy(this);
            return;
        }

        foreach (var m in messagers)
        {
            m.Stop();
        }
    }

    private void OnMoverEnd(Mover sender)
    {
        foreach (var m in messagers)
        {
            m.Reset();
        }
    }
}
