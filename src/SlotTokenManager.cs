using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Coordinates one page's tokens and docks: selection, shuffling, sequential dock activation,
/// answer checking and counting tries.
/// </summary>
public class SlotTokenManager : MonoBehaviour 
{
	public SlotToken selected;
	public Color selectColor;
	public bool sequential;
	// Will the task go in sequence
	public float seqDelayTime = 1f;
	// How long will it wait before sending the next task
	public bool shuffle = true;
	// Will the positions of the Tokens be shuffled
	public int tries = 1;
	// How many tries before the flipCard wont report what's wrong
	private int currSeq = -1;
	// Current index for the token when on sequential mode
	private SelectManager selectManager;
	/// <summary>
	/// Blocks stacking several DelayedMessage components while one is pending. NextSlot clears it.
	/// </summary>
	private bool preparingNext;
	public List<SlotDock> docks;
	// The slots waiting to be answered
	public List<SlotToken> tokens;
	// The slot tokens needed to be answered

	// References for answer checking
	public bool waitForConfirmation;
	// Will the answer be confirmed with a button
	public ColorFade confirmOk;
	// If it's right
	public ColorFade confirmWrong;
	// If it's wrong
	public Transform review;
	// What to review

	void Start() {
		// Gets the select Manager
		selectManager = GameObject.Find("SelectManager").GetComponent<SelectManager>();
	}

	// Run when the page is loaded
	void OnEnable() {
		if(shuffle)
			ShuffleTokens();
		Initialize();
	}

	// Initializes random distributed token or sequential one
	private void Initialize() {
		// Starts at -1 so the first NextSlot activates index 0.
		currSeq = -1;
		if(sequential)
			PrepareNext();
	}

	// Sets a small time for the token gets ok and heads to his position and then sends the next one
	public void PrepareNext() {
		
		// Checks if it's preparing
		if(preparingNext || !sequential)
			return;
		
		// Prepares the delay and makes it send the next one activated
		DelayedMessage del = gameObject.AddComponent<DelayedMessage>();
		del.time = seqDelayTime;
		del.message = "NextSlot";
		preparingNext = true;
	}

	// Sets the next dock of the sequence
	private void NextSlot() {
		preparingNext = false;
		
		SetDock(currSeq + 1);
	}

	// Sets a dock to be answered
	private void SetDock(int index) {
		currSeq = index;
		if(docks == null)
			return;
		
		// checks if not finished
		if(index >= docks.Count) {
			return;
		}
		
		// Does so by it's objects placed on the list
		if(docks[index] == null)
			SetDock(index+1);
		
		else {
			
			// Does the select if exists
			SelectableObject select = docks[index].Selectable();
			if(select != null && selectManager != null) {
				selectManager.Select(select);
			}
			
			// Activates the current dock and deactivates the others
			// Dealing with the colliders
			foreach(SlotDock sd in docks) {
				if(sd == docks[index]) 
					sd.Activate();
				
				else 
					sd.Deactivate();
			}
		}
	}

	// Adds a new dock, only if has the index numerated
	public void RegisterDock(SlotDock sd) {
		if(docks == null)
			docks = new List<SlotDock>();
		
		// Docks go to their own index. A taken index shifts to the next free one, and gaps are
		// filled with null.
		AddDock(sd, sd.index);
	}

	// Does the recursive adding, given the index
	private void AddDock(SlotDock sd, int index) {
		// Sets it on the end
		if(index >= docks.Count) {
			// Example: with Count 2 and index 4, three nulls are added, giving Count 5, and
			// docks[4] is set.
			int limit = index - docks.Count + 1;
			for(int i = 0; i < limit; i++) {
				docks.Add(null);
			}
		}
		
		// Recursion to get the index that is empty
		// or resize the list
		if(docks[index] == null)
			docks[index] = sd;
		
		else
			AddDock(sd, index + 1);
	}

	// Registers all the tokens
	public void RegisterToken(SlotToken st) {
		// Checks list
		if(tokens == null)
			tokens = new List<SlotToken>();
		tokens.Add(st);
	}

	// On click, checks if it's not already selected or if anything else is
	// Also unselects if there's selected
	public void ClickToken(SlotToken token) {
		
		if(selected == token) {
			UnselectToken();
		}
		
		// Verifies if there's a select, if so, cancel them all
		// Avoides overposition trouble
		else if(selected != null) {
			UnselectToken();
			SelectToken(token);
		}
		
		// Selects a token
		else {
			SelectToken(token);
		}
	}

	// Shuffles the tokens setting it over the same places rigged
	private void ShuffleTokens() {
		
		// Checks if there is any tokens
		if(tokens == null)
			return;
		
		foreach(SlotToken st in tokens)
			st.Reset();
		
		List<Vector3> places = new List<Vector3>();
		foreach(SlotToken st in tokens) 
			places.Add(st.transform.position);
		
		int count = places.Count;
		// Does it for all tokens
		for(int i = count; i > 0; i--) {
			// Gets the index, iterates and deletes
			int target = Random.Range(0, i);
			tokens[i-1].transform.position = places[target];
			places.RemoveAt(target);
			
			// Sets the start position
			tokens[i-1].SetStartPosition();
		}
	}

	// Selects a token
	private void SelectToken(SlotToken token) {
		selected = token;
		token.highlight.Stop();
		token.highlight.Lock();
		token.wrongAnswer.Stop();
		token.wrongAnswer.Lock();
		token.render.material.color = selectColor;
	}

	// Unselects a token
	public void UnselectToken() {
		if(selected == null)
			return;
		
		selected.highlight.Unlock();
		selected.wrongAnswer.Unlock();
		// Restores the highlight's end color, not whatever color the token had before selection.
		selected.render.material.color = selected.highlight.toColor;
		
		selected = null;
	}

	// Sets the selected token as the answer of a slot
	public void SelectAnswer(SlotDock slot) {
		if(selected == null)
			return;
		
		SlotToken token = selected;
		if(slot.SetAnswer(token)) {
			// Unselect first so the selection lock and color are cleared before the token's own
			// fades run.
			UnselectToken();
			token.GoToTarget(slot.transform, false);
		}
		else {
			UnselectToken();
			token.GotWrong();
		}
	}

	// Checks the Answer to the Page
	public void CheckAnswers() {
		
		// Checks the answers for it
		bool allRight = true;
		foreach(SlotDock sd in docks) 
			allRight = sd.CheckAnswer() && allRight;
		
		// Plays the button
		
		if(allRight && confirmOk)
			confirmOk.Play();
		else if(!allRight && confirmWrong)
			confirmWrong.Play();
	}

	// Checks if the user missed and can't skip now
	public void WrongAnswer() {
		// Once tries reach zero, the review is shown. Clearing the reference makes it fire only
		// once.
		tries--;
		if(tries <= 0 && review != null) {
			
			// Test and Enable
			if(review.collider != null)
				review.collider.enabled = true;
			
			// Test and use
			ColorFade cf = review.GetComponent<ColorFade>();
			if(cf != null)
				cf.Play();
			
			// Test and close the mark
			review = null;
		}
	}
}
