/*
 * Runs the pairing game. Slots and tokens register themselves, and the first Update shuffles
 * tokens onto slots and optionally shows everything for showTime. It also creates one reusable
 * DelayedMessage named CheckState with answerTimeout as its time. Select reveals up to two
 * distinct slots, and the second one restarts that message. CheckState then hides a mismatched
 * pair or finishes a matched one and clears both selections.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemoryManager : MonoBehaviour {
    private List<MemoryBase> bases = new List<MemoryBase>();
    private List<MemoryToken> tokens = new List<MemoryToken>();

    private MemoryBase currentSelect = null;
    private MemoryBase secondSelect = null;

    public float answerTimeout = 1;
    private DelayedMessage messageSender = null;
    public Color correctColor = Color.black;
    public float showTime = 5f;
    public bool initialized = false;

    /// <summary>
    /// Deferred to the first Update so that every Awake registration has already happened.
    /// </summary>
    void Initialize() {
      Reset();

      messageSender = gameObject.AddComponent<DelayedMessage>();
      messageSender.message = "CheckState";
      messageSender.Stop();
      messageSender.autoDestroy = false;
      messageSender.time = answerTimeout;

      initialized = true;
    }

    void Update() {
      if(!initialized){
        Initialize();
      }
    }

    public void Reset() {
        Shuffle();

        if(showTime > 0){
            ShowAll();
            // Each Reset adds a new DelayedMessage, named HideAll, with showTime as its time.
            DelayHide();
        } else {
            HideAll();
        }
    }

    public void DelayHide() {
        DelayedMessage dm = gameObject.AddComponent<DelayedMessage>();
        dm.time = showTime;
        dm.message = "HideAll";
    }

    private void HideAll() {
        foreach(MemoryBase holder in bases){
            holder.Hide();
        }
    }

    private void ShowAll() {
        foreach(MemoryBase holder in bases) {
            holder.Reveal();
        }
    }

    /// <summary>
    /// Fills slots from the last one down, each with a token drawn at random from those left. With
    /// 3 tokens, slot 2 gets one of 3, slot 1 one of the remaining 2, and slot 0 the last. There
    /// must be at least as many slots as tokens; extra slots receive nothing.
    /// </summary>
    public void Shuffle() {
        List<MemoryToken> temp = new List<MemoryToken>();
        foreach(MemoryToken elem in tokens){
            temp.Add(elem);
        }
        
        for(int i = tokens.Count - 1; i >= 0; --i) {
            // The integer overload of Random.Range excludes its maximum, so this picks from 0 to
            // i, matching the i+1 tokens left.
            int number = UnityEngine.Random.Range(0, i + 1);
            PutToken(temp[number], i);
            temp.RemoveAt(number);
        }
    }

    public void Registry(MemoryBase mBase) {
        if(!bases.Contains(mBase)) {
          bases.Add(mBase);
        }
    }

    public void Registry(MemoryToken token) {
        if(!tokens.Contains(token)) {
          tokens.Add(token);
        }
    }

    private void PutToken(MemoryToken token, int position) {
        token.PutOnBase(bases[position]);
    }

    public void Select(MemoryBase token) {
        if(currentSelect == null) {
            token.Reveal();
            currentSelect = token;
            return;
        }

        // Clicking the first slot again, or any third slot while a pair is pending, is ignored
        // until CheckState clears the selections.
        if(secondSelect == null && token != currentSelect) {
            token.Reveal();
            secondSelect = token;
            messageSender.Reset();
            return;
        }
    }

    public void CheckState() {
        if(currentSelect == null || secondSelect == null) {
            return;
        }
        
        if(!currentSelect.CheckBase(secondSelect)){
            currentSelect.Hide();
            secondSelect.Hide();
        } else {
            currentSelect.FinishBase();
            secondSelect.FinishBase();
        }

        currentSelect = null;
        secondSelect = null;
    }
}
