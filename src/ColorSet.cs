/*
 * Applies targetColor to a renderer's material (this object's own by default) at Start if autoSet
 * is on, and on each enable if onEnable is on.
 */
using UnityEngine;

public class ColorSet : MonoBehaviour {

    public bool autoSet = true;
    public Color targetColor;
    public Renderer targetRenderer;
    public bool alphaOnly;
    public bool onEnable = false;

	// Use this for initialization
	void Start () {
	    if(targetRenderer == null)
            targetRenderer = renderer;
        if(autoSet)
            SetColor();
	}

    void OnEnable(){
        // OnEnable runs before Start on the first enable, so an unassigned targetRenderer is still
        // null there and is skipped.
        if(targetRenderer != null)
            if(onEnable)
                SetColor();
    }
	
    public void SetColor(){
        if(!alphaOnly)
            targetRenderer.material.color = targetColor;
        else{
            Color c = targetRenderer.material.color;
            targetRenderer.material.color = new Color(c.r, c.g, c.b, targetColor.a);
        }
    }
}
