/*
 * Pins the ScrollRect on this object to initialPosition for the first framesToHold frames after
 * Start; if there is no ScrollRect, it does nothing.
 */
using UnityEngine;
using System.Collections;

public class ForceScrollToInitialPosition : MonoBehaviour {
    UnityEngine.UI.ScrollRect scroller;

    public Vector2 initialPosition = Vector2.zero;
    public float framesToHold = 10;

    void Start()
    {
        scroller = gameObject.GetComponent<UnityEngine.UI.ScrollRect>();
        StartCoroutine("ForceScroll");
    }

    IEnumerator ForceScroll()
    {
        if (scroller == null)
            yield break;

        // framesToHold is a float that the loop uses up: 10 gives ten frames and 2.5 gives three.
        while(framesToHold > 0)
        {
            scroller.verticalNormalizedPosition = initialPosition.y;
            scroller.horizontalNormalizedPosition = initialPosition.x;
            --framesToHold;

            yield return null;
        }
    }
}
