/*
 * Coordinates a matching exercise between LinkLines and LinkEnds. Selecting a line moves the
 * marker onto it, and choosing an end then joins the pair. ShowAnswers locks input and asks each
 * registered line, through SendMessage, to color itself; any wrong line clears correct. It then
 * sets up a DelayedMessage that leads to Reset. Reset either shows congratulations and leaves the
 * board locked, or spends a try, unlocks the board and returns the lines to neutral. When tries
 * run out, the review object is made clickable and faded in once.
 */
using UnityEngine;
using System.Collections.Generic;

public class LinkBoard : MonoBehaviour {
    private LinkLine currentLine = null;
    public Transform marker;

    public GameObject checkAnswer;

    public Transform review;
    public Transform congrats;

    /// <summary>
    /// Keyed by GameObject so SendMessage can reach each line; a line that registers twice is
    /// stored once.
    /// </summary>
    private HashSet<GameObject> lines = new HashSet<GameObject>();
    public bool correct = true;

    private bool isEnabled = true;

    public float resetTime = 2f;

    public Color neutralColor = Color.white;
    public Color wrongColor = Color.red;
    public Color rightColor = Color.blue;

    public int tries = 2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void RegisterLine(LinkLine ll){
        if (!lines.Contains(ll.gameObject)) {
            lines.Add(ll.gameObject);
        }
    }

    public void Select(LinkLine line) {
        if (marker != null) {
            marker.position = line.transform.position;
        }
        currentLine = line;
    }

    public void Unselect() {
        currentLine = null;
    }

    public void Select(LinkEnd end) {
        if(!isEnabled){
            return;
        }

        if (currentLine == null) {
            return;
        }

        // Breaking the selected line first also frees the end it was joined to. Breaking the
        // chosen end then detaches it from any other line, so each line and each end keep at most
        // one link.
        currentLine.BreakLink();
        LinkLine old = end.BreakLink();

        if (old == currentLine && old != null) {
            return;
        }

        end.Link(currentLine);
        currentLine.Link(end);
    }

    public void ShowAnswers(){
        if(!isEnabled){
            return;
        }

        isEnabled = false;

        // Starts as true because each LinkLine.ShowAnswer can only set it to false.
        correct = true;
        foreach (GameObject obj in lines){
            obj.SendMessage("ShowAnswer", SendMessageOptions.DontRequireReceiver);
        }
        // Gets the message name Reset and resetTime as its delay; input stays locked until Reset
        // runs.
        DelayedMessage dm = gameObject.AddComponent<DelayedMessage>();
        dm.message = "Reset";
        dm.time = resetTime;
    }

    public void Reset(){
       // On success this returns before isEnabled is restored, so the board stays locked.
       if(correct){
            ShowCongrats();
            return; 
       }

       WrongAnswer();

        isEnabled = true;
        foreach (GameObject obj in lines){
            obj.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
        }
    }

    public bool IsEnabled(){
        return isEnabled;
    }

    public void WrongAnswer(){
        // With the default of 2, the first wrong round leaves 1 and the second reaches 0, which
        // reveals review. Review is then nulled, so the reveal happens only once.
        tries--;

       if(tries <= 0 && review != null){
            if(review.collider != null){
                review.collider.enabled = true;
            }

            ColorFade clf = review.GetComponent<ColorFade>();
            if(clf != null){
                clf.Play();
            }

            review = null;
       }
    }

    public void ShowCongrats(){
        if(checkAnswer != null){
            checkAnswer.SetActive(false);
        }

        if(congrats != null){
            ColorFade clf = congrats.GetComponent<ColorFade>();
            if(clf != null){
                clf.Play();
            }
        }
    }
}
