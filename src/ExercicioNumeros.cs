using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The numbers exercise: once every display holds its target, the congratulation plays and the
/// keys lock.
/// </summary>
public class ExercicioNumeros : MonoBehaviour {
	public CharManager manager;
	public List<NumberDisplayMatch.DisplayTarget> answers = new List<NumberDisplayMatch.DisplayTarget>();
	public ColorFade congrats;
	
	public void CheckAnswer() {
		foreach(NumberDisplayMatch.DisplayTarget k in answers) {
			if(!k.Match()) {
				return;
			}
		}
		if(congrats != null) {
			congrats.Play();
		}
		manager.locked = true;
	}
}
