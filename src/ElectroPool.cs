using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out the electrons of the element put on the table to the shells' ElectroLines and takes
/// them back; when every shell holds its count it tells the end listener "Next".
/// </summary>
public class ElectroPool : MonoBehaviour {

    /// <summary>
    /// The first line of each shell, innermost first.
    /// </summary>
    public List<ElectroLine> lines = new List<ElectroLine>();
    public ColorFade elecPrefab;
    public GameObject endListener;

    PeriodicToken element;
    int left;
    Stack<ColorFade> free = new Stack<ColorFade>();

    void Start() {
        foreach(ElectroLine line in lines) {
            line.SetPool(this);
            line.DisableInterface();
        }
    }

    /// <summary>
    /// Empties the shells and fills the pool with the element's electrons; null leaves it empty.
    /// </summary>
    public void SetElement(PeriodicToken token) {
        element = token;
        while(free.Count > 0) {
            Destroy(free.Pop().gameObject);
        }
        left = 0;
        if(token != null) {
            foreach(int n in token.shells) {
                left += n;
            }
        }
        foreach(ElectroLine line in lines) {
            line.Reset();
            if(token != null) {
                line.EnableInterface();
            } else {
                line.DisableInterface();
            }
        }
    }

    public ColorFade GetElec() {
        if(left <= 0) {
            return null;
        }
        left--;
        ColorFade elec = free.Count > 0 ? free.Pop() : (ColorFade)Instantiate(elecPrefab);
        elec.gameObject.SetActive(true);
        return elec;
    }

    public void AddElec(ColorFade token) {
        left++;
        token.gameObject.SetActive(false);
        free.Push(token);
    }

    /// <summary>
    /// True when each shell holds the element's count; with showError the wrong shells flash.
    /// </summary>
    public bool CheckElec(bool showError) {
        if(element == null) {
            return false;
        }
        bool right = true;
        for(int i = 0; i < lines.Count; i++) {
            int want = i < element.shells.Length ? element.shells[i] : 0;
            if(lines[i].ElecCount() != want) {
                right = false;
                if(showError) {
                    lines[i].ShowError();
                }
            }
        }
        return right;
    }

    public void CheckAnswer() {
        if(!CheckElec(false)) {
            return;
        }
        foreach(ElectroLine line in lines) {
            line.DisableInterface();
        }
        if(endListener != null) {
            endListener.SendMessage("Next", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void RegistryTest(GameObject listener) {
        endListener = listener;
    }
}
