/*
 * Stacks pooled tokens on a grid laid over a renderer and chains to nextLine. Adds go to the first
 * line with free slots, removals come from the last non-empty line, and counts, fullness, resets
 * and error display recurse down the chain. SetPool must run first, since adds and removes draw
 * from and return to that pool and call its CheckAnswer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElectroLine : MonoBehaviour {

    int sx;
    int sy;
    float dx; 
    float dy;
    ElectroPool pool;
    int maxElec;

    Stack<ColorFade> elecs = new Stack<ColorFade>();

    public Transform targetTransform;

    public ElectroLine nextLine;

    public LineInterface plusButton;
    public LineInterface minusButton;

	void Start () {
        if(targetTransform == null)
            targetTransform = transform;

        if (targetTransform.renderer == null){
            Destroy(this);
            return;
        }
        
        Material m = targetTransform.renderer.material;
        // The grid comes from the material's texture tiling cast to int: a scale of 4 by 2 gives 8
        // slots.
        sx = (int) m.mainTextureScale.x;
        sy = (int) m.mainTextureScale.y;
        maxElec = sx*sy;

        if(sx == 0 || sy == 0)
            Destroy(this);

        dx = 1/(float)sx;
        dy = 1/(float)sy;
	}
	
	void Update () {
	
	}

    public void AddElec(){
        // When full, the request passes down the chain; nothing is added if no line has room.
        if(elecs.Count >= maxElec){
            if(nextLine != null)
                nextLine.AddElec();
            return;
        }

        AddElec(pool.GetElec());
    }

    void AddElec(ColorFade token){
        if(token == null) return;
        if(plusButton != null)
            plusButton.Blink();
        token.transform.position = GetElecPos(elecs.Count);
        elecs.Push(token);
        pool.CheckAnswer(); 
    }

    public void RemoveElec(){
        if(elecs.Count <= 0)
            return;
        // Tokens in later lines are removed first, so the chain empties from its end.
        if(nextLine != null && !nextLine.Empty()){
            nextLine.RemoveElec(); 
            return;
        }

        if(minusButton != null)
            minusButton.Blink();

        pool.AddElec(elecs.Pop());
        pool.CheckAnswer();
    }

    public bool Empty(){
        return (elecs.Count == 0);
    }

    public void ShowError(){
        foreach (ColorFade token in elecs) {
            token.Play();
        }
        if(nextLine != null)
            nextLine.ShowError();
    }

    public bool Full(){
        if(elecs.Count < maxElec)
            return false;
        if(nextLine == null){
            return true;
        }
        return nextLine.Full();
    }

    public int ElecCount(){
        int _total = 0;
        _total += elecs.Count;
        if(nextLine != null){
          _total += nextLine.ElecCount();
        }
        return _total;
    }

    public void SetPool(ElectroPool ep){
        pool = ep;
        if(nextLine != null)
            nextLine.SetPool(ep);
    }

    /// <summary>
    /// Slots fill along x, then y, from one corner of the unit square in local space. With sx 4 and
    /// sy 2, n 0 lands at (0.375, 0.25) and n 5 at (0.125, -0.25), and TransformPoint then maps
    /// them to world space.
    /// </summary>
    Vector3 GetElecPos(int n){
        int ix = n%sx;
        int iy = n/sx;

        Vector3 v = new Vector3(-ix*dx + 0.5f-dx/2f, -iy*dy + 0.5f-dy/2f);
        return targetTransform.TransformPoint(v);
    }

    public void Reset(){
        // Tokens are destroyed here instead of being returned to the pool.
        while(elecs.Count > 0){
            Destroy(elecs.Pop().gameObject);
        }
        if(nextLine != null){
          nextLine.Reset();
        }
    }

    public void EnableInterface(){
        if(plusButton != null)
            plusButton.EnableInterface();
        if(minusButton != null)
            minusButton.EnableInterface();
    }

    public void DisableInterface(){
        if(plusButton != null)
            plusButton.DisableInterface();
        if(minusButton != null)
            minusButton.DisableInterface();
    }
}
