/*
 * Tracks which BoardAnswer is chosen. The manager moves onto the hovered answer, and a choice
 * replaces the chalk marker that giz draws at that spot. Finish compares the choice with
 * correctAnswer and plays the correct or wrong movers; on a wrong answer it also resets giz and
 * hides the marker. Finish also blocks further selection until Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardAnswerManager : MonoBehaviour {

	public BoardAnswer correctAnswer;
	public BoardAnswer currAnswer;
	public List<Mover> correctMover = new List<Mover>();
	public List<Mover> wrongMover = new List<Mover>();
	
	private List<BoardAnswer> answers = new List<BoardAnswer>();
	public MarcadorGiz giz;
	private GameObject marker;
	bool finished;
	bool initialized = false;

	void Start ()
	{
		if (giz == null) {
			Destroy(this);		
		}
		initialized = true;
	}

	void OnEnable ()
	{
		// Reset runs only on the first enabling, before Start sets initialized; later enablings
		// only remove the marker.
		if (!initialized) {	
			Reset ();
		} else {
			DestroyMarker ();		
		}
	}

	public void SelectAnswer (BoardAnswer answer)
	{
		if(finished)
			return;

		transform.position = answer.transform.position;
	}

	public void ChooseAnswer (BoardAnswer answer)
	{
		if (finished)
			return;

		DestroyMarker ();

		currAnswer = answer;
		// The marker goes at the manager's own position, which SelectAnswer last moved onto the
		// hovered answer.
		marker = giz.PlayAt (transform.position);
	}

	private void DestroyMarker ()
	{
		if (marker != null) {
			Destroy (marker.gameObject);
		}
	}

	public void RegisterAnswer (BoardAnswer answer)
	{
		if (answers.Contains (answer))
			return;

		answers.Add (answer);
	}

	public bool Finish () {
		bool finish = false;

		if (currAnswer == correctAnswer) {
			foreach (Mover mover in correctMover) {
				mover.Play();
			}
			finish = true;
		} else {
			giz.Reset ();
			if (marker != null) {
				marker.gameObject.SetActive(false);
			}
			foreach (Mover mover in wrongMover) {
				mover.Play();
			}
			finish = false;
		}

		finished = true;
		return finish;
	}

	public void Reset () {
		foreach (Mover mover in correctMover) {
			mover.Reset();
		}
		foreach (Mover mover in wrongMover) {
			mover.Reset();
		}

		finished = false;

		if (marker != null) {
			marker.gameObject.SetActive(true);
		}
	}
}
