/*
 * Runs a naming quiz: each round shows one case's model and places its two correct name tokens,
 * plus random distractors, on fixed positions. Reset rebuilds the pending case list and a shared
 * pool of tokens from every case, Next draws a case, and SetUp lays it out. Tokens report clicks
 * through Select. Once both correct names are picked, the active tokens are stopped and the
 * DelayedMessage configured with Next is reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class NameMatch : MonoBehaviour {
	public List<Transform> optionsPositions = new List<Transform>();
	public List<NameCase> cases = new List<NameCase>();
	public bool random = true;
	public float delayNext = 1.5f;
	
	List<NameMatchToken> options;
	List<NameCase> currCases;
	NameCase currentCase;
	
	public Color highlightColor;
	public Color wrongColor;
	
	DelayedMessage lateMessage;
	
	void Awake() {
		// The helper is created stopped and reused across rounds, so End only has to reset it.
		lateMessage = gameObject.AddComponent<DelayedMessage>();
		lateMessage.message = "Next";
		lateMessage.autoDestroy = false;
		lateMessage.time = delayNext;
		lateMessage.Stop();
	}
	
	void OnEnable() {
		Reset();
		Next();
	}
	
	void Update () {
	
	}
	
	void Reset() {
		currCases = new List<NameCase>();
		foreach(NameCase i in cases) {
			currCases.Add(i);
		}
		
		options = new List<NameMatchToken>();
		foreach(NameCase caze in cases) {
			caze.model.gameObject.SetActive(false);
			
			caze.name1.gameObject.SetActive(false);
			caze.name2.gameObject.SetActive(false);
			
			// A token shared by several cases enters the pool only once.
			if(!options.Contains(caze.name1)) {
				options.Add(caze.name1);
			}
			if(!options.Contains(caze.name2)) {
				options.Add(caze.name2);
			}
		}
	}
	
	void Next() {
		if(currCases.Count == 0) {
			return;
		}
		
		int pos = 0;
		if(random) {
			pos = Random.Range(0, currCases.Count);
		}
		SetUp(currCases[pos]);
		currCases.RemoveAt(pos);
		
	}
	
	void SetUp(NameCase caseToPut) {
		List<NameMatchToken> auxOptions = new List<NameMatchToken>();
		foreach(NameMatchToken i in options) {
			i.Reset();
			i.gameObject.SetActive(false);
			if(!(i == caseToPut.name1 || i == caseToPut.name2)) {
				auxOptions.Add(i);
			}
		}
		
		// Each pass swaps slot j with a random slot, which mixes the distractors before the list
		// is cut.
		for(int i=auxOptions.Count, j=0; j<i; j++) {
			int pos = Random.Range(0, i);
			
			NameMatchToken toswap = auxOptions[j];
			auxOptions[j] = auxOptions[pos];
			auxOptions[pos] = toswap;
		}
		
		int pCount = optionsPositions.Count;
		// Keeps exactly pCount-2 distractors: five positions and seven distractors leave three,
		// and fewer than pCount-2 distractors throws.
		auxOptions.RemoveRange(pCount-2,auxOptions.Count-(pCount-2));
		
		int first =Random.Range(0,pCount);
		int second = first;
		
		// Redraws until the second correct name gets a different position from the first.
		while(first == second)
			second = Random.Range(0,pCount);
		
		for(int i=0; i<pCount; i++){
			if(first == i) {
				SetOnPosition(caseToPut.name1.transform, i);
			} else if(second == i) {
				SetOnPosition(caseToPut.name2.transform, i);
			} else {
				SetOnPosition(auxOptions[0].transform, i);
				auxOptions.RemoveAt(0);
			}
		}
		
		if(currentCase != null)
			currentCase.model.gameObject.SetActive(false);
		
		caseToPut.model.gameObject.SetActive(true);
		
		currentCase = caseToPut;
	}
	
	void SetOnPosition(Transform target, int position) {
		if(position < 0) {
			position = 0;
		}if(position > optionsPositions.Count-1) {
			position = optionsPositions.Count-1;
		}		
		target.gameObject.SetActive(true);
		target.position = optionsPositions[position].position;
	}
	
	public void Select(NameMatchToken nmt) {
		
		if(currentCase.name1 == nmt || currentCase.name2 == nmt) {
			nmt.Correct();
		} else {
			nmt.Wrong();
		}
		
		// Wrong picks do not set selected, so only picking both correct names ends the round.
		if(currentCase.name1.selected && currentCase.name2.selected) {
			foreach(NameMatchToken k in options) {
				if(!k.gameObject.activeInHierarchy) {
					continue;
				}
				k.Stop();
			}
			End();
		}
	}
	
	public void End() {
		lateMessage.Reset();
	}
	
	[System.Serializable]
	public class NameCase {
		public Transform model;
		public NameMatchToken name1;
		public NameMatchToken name2;
	}
}
