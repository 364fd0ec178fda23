using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A box that SeparadorTokens are dragged into; its label shows the type of what it holds.
/// </summary>
public class Separador : MonoBehaviour {
    public MarcadorSeparador marcador;
    public Renderer label;
    private List<SeparadorToken> tokens = new List<SeparadorToken>();

    public bool Contains(SeparadorToken token) {
        return collider.bounds.Contains(token.transform.position);
    }

    public void Add(SeparadorToken token) {
        tokens.Add(token);
    }

    public void Remove(SeparadorToken token) {
        tokens.Remove(token);
    }

    /// <summary>
    /// True when every token inside has the type of the first; an empty box mixes nothing.
    /// </summary>
    public bool SameType() {
        foreach(SeparadorToken token in tokens) {
            if(token.type != tokens[0].type) {
                return false;
            }
        }
        return true;
    }

    public void ShowName() {
        if(label == null || tokens.Count == 0) {
            return;
        }
        label.material.mainTexture = marcador.GetTexture(tokens[0].type);
        label.enabled = true;
    }

    public void HideName() {
        if(label != null) {
            label.enabled = false;
        }
    }
}
