using UnityEngine;

/// <summary>
/// A token of the sorting exercise: where a drag leaves it, it joins the box that holds it, or
/// none, and the marker checks again.
/// </summary>
public class SeparadorToken : MonoBehaviour {
    public string type;
    public MarcadorSeparador marcador;
    public Separador currSep;

    void DragEnd(Vector2 pos) {
        Separador found = null;
        foreach(Separador sep in marcador.separadores) {
            if(sep.Contains(this)) {
                found = sep;
            }
        }

        if(found != currSep) {
            if(currSep != null) {
                currSep.Remove(this);
            }
            if(found != null) {
                found.Add(this);
            }
            currSep = found;
        }
        marcador.SetCheck();
    }
}
