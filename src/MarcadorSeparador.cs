/*
 * Colors a target renderer to show how tokens sit on separators and shows or hides the separators'
 * names. Check runs from Update only while toCheck is set. That flag is true at start, so callers
 * must call SetCheck after every change to have the result updated. The file also keeps a lookup
 * of textures by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarcadorSeparador : MonoBehaviour {
    private bool toCheck = true;
    public List<Separador> separadores = new List<Separador>();
    public List<SeparadorToken> tokens = new List<SeparadorToken>();
    public Color okColor;
    public Color wrongColor;
    public Color noneColor;

    public Renderer targetRenderer = null;

    [System.Serializable]
    public class TextureName{
        public string name;
        public Texture texture;
    }

    public List<TextureName> textures = new List<TextureName>();

    // Use this for initialization
    void Start () {
        if(targetRenderer == null) {
            // Uses the legacy renderer shortcut of this object when none is assigned.
            targetRenderer = renderer;
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if(toCheck) {
            Check();
        }
	}
    
    public void SetCheck() {
        toCheck = true;
    }

    /// <summary>
    /// Cases in order: if every token is unplaced, the result is none; if some are unplaced, it is
    /// wrong; if all are placed but any separator fails SameType, it is wrong; otherwise it is ok.
    /// For example, 3 tokens with 1 unplaced gives wrong. With no tokens, 0 equals 0 and the result
    /// is none.
    /// </summary>
    public void Check() {
        toCheck = false;

        int empties = 0;
        foreach(SeparadorToken token in tokens) {
            if(token.currSep == null) {
                ++empties;
            }
        }

        if(empties == tokens.Count) {
            SetNone();
            return;
        }
        
        if(empties > 0) {
            SetWrong();
            return;
        }

        foreach(Separador sep in separadores) {
            // If any is wrong, finish
            if(!sep.SameType()){
                SetWrong();
                return;
            }
        }
        SetOk();
    }

    /// <summary>
    /// Returns the first entry with that name, so earlier duplicates win; returns null if no entry
    /// matches.
    /// </summary>
    public Texture GetTexture(string name) {
        foreach(TextureName tn in textures) {
            if(tn.name == name){
                return tn.texture;
            }
        }
        return null;
    }

    private void SetOk() {
        if(targetRenderer != null) {
            targetRenderer.material.color = okColor;
        }
        foreach(Separador sep in separadores){
            sep.ShowName();
        }
    }

    private void SetWrong(){
        if (targetRenderer != null) {
            targetRenderer.material.color = wrongColor;
        }

        foreach (Separador sep in separadores){
            sep.HideName();
        }
    }

    private void SetNone(){
        if(targetRenderer != null) {
            targetRenderer.material.color = noneColor;
        }

        foreach(Separador sep in separadores) {
            sep.HideName();
        }
    }
}
