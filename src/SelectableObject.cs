/*
 * Lets a scene object be highlighted, made see-through or shown in cross-section. Initialize runs
 * once from Awake, or lazily from the public methods that check the initialized flag. It finds
 * direct children named "Center" and "Highlight" and links each hitbox back to this object.
 * Highlighting spreads to this object and every SelectableObject under it, tinting and toggling
 * outline objects. SetTransparent swaps shader, colour and texture between configured materials.
 * ShowDetail swaps renderers and objects and reports each change to UniqueLessonManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Scripts/SelectableObject")]
public class SelectableObject : MonoBehaviour {
	GameObject highlight;
	public GameObject center;
	UniqueLessonManager uniqueManager;

    public float idealObservationDistance = 1;
    public float minObservationDistance = 0.5f;
    public float maxObservationDistance = 4;

    public string ID = string.Empty;

    public float minRotationX = -45;
    public float maxRotationX = 45;
    public float minRotationY = -60;
    public float maxRotationY = 60;
    public bool shouldLimitCameraRotation;

    public List<GameObject> hitboxes;
    public List<GameObject> highlights;

    public bool showAnimationBar = false;

    public AnimatorControl animatorControl;

    public GameObject cameraGuideForAnimation;
    public GameObject cameraTargetForAnimation;

	bool isAlpha = false;
	public TransparencySetup transparencySetup;

	bool isShowingDetail = false;
	public DetailSetup detailSetup;
    void Awake(){
		if(!initialized){
			Initialize ();
		}
	}

	public void Initialize(){
		initialized = true;
		uniqueManager = UniqueLessonManager.Instance;
		highlight = null;
		// Passing true includes inactive children, and the result also contains this transform
		// itself; the parent check limits matches to direct children. The lone "Highlight" child
		// is taken only while the highlights list is empty, so a filled list takes precedence.
		foreach (Transform child in this.GetComponentsInChildren(typeof(Transform), true)) {
			if(child.gameObject.name == "Center"&& child.parent == transform && center==null){
				center = child.gameObject;
			}
			if(child.gameObject.name == "Highlight"&& child.parent == transform && highlights.Count == 0){
				highlight = child.gameObject;

			}
		}

        if (hitboxes != null)
        {

            foreach (GameObject hitbox in hitboxes)
            {
                // The HitboxScript's sel field points back here, so a hit on any hitbox resolves
                // to this object.
                HitboxScript hs = hitbox.AddComponent<HitboxScript>();
                hs.sel = this;
            }
        }
	}
    public bool canHighlight = true;
    public void Highlight(bool highlight, string c)
    {

        Color color = EvalColor(c);
        Highlight(highlight, color);
    }
    public void Highlight(bool highlight, Color c)
    {
        if (!initialized)
        {
            Initialize();
        }
        if (!canHighlight)
        {
            return;
        }

        // The results include this object itself and inactive descendants, so the whole subtree
        // gets the same state and colour.
        foreach (SelectableObject sel in this.GetComponentsInChildren(typeof(SelectableObject), true))
        {
            sel.HighlightSingle(highlight, c);
        }
    }
    Color lastHighlightColor = new Color(0,0,0,0);
    public void HighlightSingle(bool isHighlighted,string colorRef)
    {
        Color color = EvalColor(colorRef);
        
        HighlightSingle(isHighlighted, color);
    }
	public void HighlightSingle(bool isHighlighted, Color color){
		if(!initialized){
			Initialize ();
		}
        // Recorded even when there is nothing to highlight; GetLastHighlightColor reads it back.
        lastHighlightColor = color;
		if (highlight != null) {
			//These switch between outline weights. Could be interesting for UX.
			HighlightGameObject(highlight, isHighlighted, color);
		}
        if(highlights != null)
        foreach (GameObject go in highlights)
        {
            //These switch between outline weights. Could be interesting for UX.
            HighlightGameObject(go, isHighlighted, color);
        }
	}
    void HighlightGameObject(GameObject go, bool activated, Color color)
    {
        Renderer r = go.GetComponent<Renderer>();
        if (r == null)
        {
            return;
        }
        // Every material gets the outline colour, and the main material is tinted with the new RGB
        // while keeping its existing alpha.
        foreach (Material m in r.materials)
        {
            m.SetColor("_OutlineColor", color);
            if (r.material.HasProperty("_Color"))
            {
                r.material.color = new Color(color.r, color.g, color.b, r.material.color.a);
            }
        }
        // Visibility of the highlight object is the highlight state itself, which IsHighlighted
        // reads back.
        go.SetActive(activated);
    }
    public Color EvalColor(string color)
    {
        if (color == "yellow")
        {
            return new Color(1.0f, 1.0f, 0.0f);
        }
        else if (color == "blue")
        {

            return Color.blue;
        }
        else if (color == "green")
        {

            return Color.green;
        }
        else if (color == "red")
        {

            return Color.red;
        }
        else if (color == "orange")
        {

            return new Color(1.0f, 0.6f, 0.0f);
        }
        else if (color == "purple")
        {

            return Color.magenta;
        }
        else if (color == "lightBlue")
        {

            return new Color(0.5f, 0.5f, 1.0f);
        }
        else if (color == "lightGreen")
        {

            return new Color(0.45f, 1.0f, 0.45f);
        }
        else if (color == "pink")
        {

            return new Color(1.0f, 0.5f, 0.5f);
        }
        else if (color == "brown")
        {

            return new Color(0.77f, 0.43f, 0.16f);
        }
        else if (color.Length == 6)
        {
            byte r = Byte.Parse(color.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = Byte.Parse(color.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = Byte.Parse(color.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            return new Color32(r, g, b, 255);
        }


        return Color.yellow;
    }

    public bool IsHighlighted(){
		if(!initialized){
			Initialize ();
		}
		// The lone highlight child wins; otherwise the first entry of the highlights list stands
		// for the group.
		if (highlight != null) {
			return	highlight.activeInHierarchy;
		}
        if (highlights != null && highlights.Count>0 && highlights[0]!=null)
        {
            return highlights[0].activeInHierarchy;
        }

        return false;
	}

	
	public Transform GetCenter(){
		if(center!=null){
			return center.transform;
		}
		// Searches again in case Center was not found at initialization; falls back to this
		// object's own transform.
		foreach (Transform child in this.GetComponentsInChildren(typeof(Transform), true)) {
			if(child.gameObject.name == "Center" && child.parent == transform && center==null){
				center = child.gameObject;
			}
		}
		if(center!=null){
			return center.transform;
		}
		return transform;
	}

	public void SetTransparent(bool transparent)
	{
		if(!initialized){
			Initialize ();
		}
		if(!canAlpha){
			return;
		}

		// When canAlpha is false the call returns before this, and IsTransparent reports false
		// regardless of isAlpha.
		isAlpha = transparent;
		if(transparent){
			foreach(AlphableObject ao in transparencySetup.alphableObjects){
				foreach(Renderer r in ao.objectsToSwitchMaterials){
					for(int i = 0; i < r.materials.Length; i++){
						r.materials[i].shader = ao.alphaMaterial.shader;
						r.materials[i].color = ao.alphaMaterial.color;
						r.materials[i].mainTexture = ao.alphaMaterial.mainTexture;
					}
				}
			}
		}else{
			foreach(AlphableObject ao in transparencySetup.alphableObjects){
				foreach(Renderer r in ao.objectsToSwitchMaterials){
					for(int i = 0; i < r.materials.Length; i++){
						r.materials[i].shader = ao.solidMaterial.shader;
						r.materials[i].color = ao.solidMaterial.color;
						r.materials[i].mainTexture = ao.solidMaterial.mainTexture;
					}
				}
			}
		}


	}


	public bool canAlpha;
	public bool IsTransparent()
	{
		if(!canAlpha){
			return false;
		}
		return isAlpha;
	}

	public void ShowDetail(bool show){

        if (!initialized)
        {
            Initialize();
        }

		if(!canShowDetail){
			return;
		}
		// Repeating the current state returns early, so the manager is told only about real
		// changes.
		if ( isShowingDetail == show) {
			return;
		}

		isShowingDetail = show;
		if(show){
			foreach(Renderer r in detailSetup.objectsToHide){
				r.enabled = false;
			}
			foreach(GameObject go in detailSetup.objectsToActivate){
				go.SetActive(true);
			}
		}else{
			foreach(Renderer r in detailSetup.objectsToHide){
				r.enabled = true;
			}
			foreach(GameObject go in detailSetup.objectsToActivate){
				go.SetActive(false);
			}
		}

		uniqueManager.CrossSectionHasChanged(this, show);
	}

	public bool IsShowingDetail()
	{
		return isShowingDetail;
	}

	public bool canShowDetail;

	bool initialized;

    public string GetLastHighlightColor()
    {
        // Channels are scaled to 0–255 and truncated, then written as uppercase hex; orange (1,
        // 0.6, 0) gives "FF9900", which EvalColor's hex branch reads back to the same bytes.
        int r = (int)(lastHighlightColor.r * 255);
        int g = (int)(lastHighlightColor.g * 255);
        int b = (int)(lastHighlightColor.b * 255);


        return r.ToString("X2")+g.ToString("X2")+b.ToString("X2");
    }

    public string GetUniqueID()
    {
        string theID = ID;

        if (theID == string.Empty)
        {
            theID = gameObject.name;
        }
        string soFar = theID;
        // The key is the ID (or object name), "p", the position text, then each ancestor's name
        // going upward, stopping before one named "SceneObjects" or at the root. For example ID
        // "Gear" under parent "Motor" gives "Gearp" plus the position text plus "Motor".
        soFar += "p" + transform.position.ToString();
        Transform parentMost = transform.parent;
        while( parentMost!=null && parentMost.gameObject.name != "SceneObjects")
        {
             soFar += parentMost.gameObject.name;
             parentMost = parentMost.parent;
        }
        return soFar;
    }

}

/// <summary>
/// Read by ShowDetail: showing disables the renderers in objectsToHide and activates
/// objectsToActivate; hiding reverses both.
/// </summary>
[Serializable]
public class DetailSetup{
	public Renderer[] objectsToHide;
	public GameObject[] objectsToActivate;
}

[Serializable]
public class TransparencySetup{
	public AlphableObject[] alphableObjects;
}

/// <summary>
/// SetTransparent copies shader, colour and main texture from alphaMaterial or solidMaterial onto
/// every material of each listed renderer.
/// </summary>
[Serializable]
public class AlphableObject{
	public Material alphaMaterial;
	public Material solidMaterial;
	public Renderer[] objectsToSwitchMaterials;
}
