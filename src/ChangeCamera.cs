/*
 * Runs a one-shot transition when the object is clicked: Change selects toSelect and starts a
 * timer, and Update drives a color fade on colorFade. After delay seconds, Activate turns on the
 * toActivate objects and targetCamera and selects toSelectAfter. OnEnable turns those targets off
 * and re-arms the transition, since Change works only once per enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeCamera : MonoBehaviour {

    public float fadeTime = 0.2f;
    public float fadeDuration = 0.2f;
    public float fadeHold = 0.05f;
    public float delay = 0.5f;
    bool toChange;
    float timeToChange;
    public List<GameObject> toActivate = new List<GameObject>();

    public SelectableObject toSelect;
    public SelectableObject toSelectAfter;
    SelectManager selectManager;
    /// <summary>
    /// A negative runTime means the timer is idle and Update does nothing.
    /// </summary>
    float runTime = -1;
    bool fade;
    public Camera targetCamera;
    public GameObject colorFade;
    public Color color1;
    public Color color2;
    bool activated = false;

    void Start(){
        if(gameObject.GetComponent<DragByCollider>() == null){
            gameObject.AddComponent<DragByCollider>();
        }
        selectManager = GameObject.Find("SelectManager").GetComponent<SelectManager>();
        fade = false;
        if(colorFade != null)
            if(colorFade.renderer != null)
                fade = true;
    }

    void OnEnable(){
        Activate(false);
        activated = false;
        runTime = -1;
        if(colorFade != null && colorFade.renderer != null){
            colorFade.renderer.material.color = color1;
        }
    }

    void Update(){
        if(runTime < 0)
            return;
        if(fade)
            Fade(runTime-fadeTime);


        if(toChange && runTime >= timeToChange)
            Activate(true);

        runTime += Time.deltaTime;
        // The timer stops after fade-in, hold and fade-out, and not before the targets are activated.
        if(runTime >= fadeTime+fadeHold+fadeDuration && !toChange)
            runTime = -1;
    }

    void Activate(bool active){
        foreach (GameObject obj in toActivate) {
            obj.SetActive(active);
        }
        // toChange is the inverse of active, so activating clears the pending change and
        // deactivating arms it for Update.
        toChange = !active;

        if(active && toSelectAfter != null){
            toSelectAfter.gameObject.SetActive(true);
            selectManager.Select(toSelectAfter);
        }

        if(targetCamera != null)
            targetCamera.enabled = active;
    }

    void SingleClick(){
        Change();   
    }

    void Change(){
        if(activated)
            return;

        timeToChange = delay;
        toChange = true;

        if(toSelect != null)
            selectManager.Select(toSelect);

        runTime = 0;

        activated = true;
    }

    /// <summary>
    /// The fade is a triangle centred on fadeTime. With fadeTime 0.2, fadeHold 0.05 and
    /// fadeDuration 0.2, runTime 0 gives abs 0.2, then 0.15, then 0.75, and a lerp of 0.25.
    /// Runtimes from 0.15 to 0.25 clamp to full color2, and runTime 0.45 gives lerp 0, back to
    /// color1.
    /// </summary>
    void Fade(float time){
        time = Mathf.Abs(time);
        time = Mathf.Clamp(time, fadeHold, fadeDuration+fadeHold);
        time -= fadeHold;
        time /= fadeDuration;
        time = 1 - time;
        colorFade.renderer.material.color = Color.Lerp(color1, color2, time);
    }
}
