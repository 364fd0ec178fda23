/*
 * Each frame writes every non-null AnimatorControl as its name and current animation frame cut to
 * a whole number, one per line, into the GUIText when one is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeDebugger : MonoBehaviour {
    public GUIText text;
    public List<AnimatorControl> animControl = new List<AnimatorControl>();
    void Update () {
        string txt = string.Empty;
        foreach( AnimatorControl ac in animControl ){
            if(ac == null)
                continue;

            txt += ac.name + "->" + (int)ac.GetCurrentAnimationFrame() + "\n";
        }
        if(text != null)
        {
            text.text = txt;
        }
    }
}
