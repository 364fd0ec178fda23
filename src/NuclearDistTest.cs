/*
 * Steps through a list of periodic tokens one at a time in the periodic table's ElectroLine mode,
 * letting the electron pool check each answer before moving on. Next is rate-limited: after each
 * advance, done blocks further calls until timeout seconds have passed, and Update clears it. Each
 * drawn case gets a delayed Put message. When no cases remain, the table switches to Raise mode
 * and every completed token is put.
 */
using UnityEngine;
using System.Collections.Generic;

public class NuclearDistTest : MonoBehaviour {
	public PeriodicTable periodicTable;
	public List<PeriodicToken> cases = new List<PeriodicToken>();
	public float delay = 1;
	public float timeout = 5;
	public bool showAllAtTheEnd = true;
	public bool checkBeforeNext = true;
	public bool random;
	public bool autoPlay;
	
	List<PeriodicToken> workCases;
	HashSet<PeriodicToken> casesDone = new HashSet<PeriodicToken>();
	
	public ElectroPool elecPool;
	
	bool done;
	bool initialized;
	
	DelayedMessage nextMessage;
	DelayedMessage putMessage;
	
	float nextTime;
	
	void OnEnable() {
		if(!initialized) {
			Initialize();
		}
		
		Reset();
		if(autoPlay) {
			SetUp();
		}	
		
		// Registers this object with the pool; OnDisable clears the pool's endListener only if it
		// still points here.
		elecPool.RegistryTest(gameObject);
		
		periodicTable.SetMode(PeriodicTable.SelectMode.ElectroLine);
	}
	
	void Update () {
		if(done && Time.time >= nextTime) {
			done = false;
		}
	}
	
	void OnDisable() {
		if(elecPool.endListener == gameObject) {
			elecPool.endListener = null;
		}
	}
	
	void Initialize() {
		nextMessage = gameObject.AddComponent<DelayedMessage>();
		nextMessage.message = "Next";
		nextMessage.time = delay;
		nextMessage.Stop();
		nextMessage.autoDestroy = false;
		
		putMessage = gameObject.AddComponent<DelayedMessage>();
		putMessage.message = "Put";
		putMessage.time = delay;
		putMessage.Stop();
		putMessage.autoDestroy = false;
		
		if(periodicTable == null || elecPool == null) {
			Destroy(this);
			return;
		}
		periodicTable.SetMode(PeriodicTable.SelectMode.ElectroLine);
		initialized = true;
	}
	
	public void Next() {
		
		if(done) {
			return;
		}
		
		// A failed electron check returns before SetUp, so the current case stays and done is not
		// set.
		if(checkBeforeNext && ShowError()) {
			return;
		}
		
		SetUp();
		
		done = true;
		nextTime = Time.time + timeout;
	}
	
	bool ShowError() {
		return !elecPool.CheckElec(true);
	}
		
	void SetUp() {
		// Removes the previous token before the next one is scheduled.
		periodicTable.RemoveToken();
		if(workCases.Count == 0) {
			ShowEnd();
			return;
		}
		
		int pos = 0;
		if(random) {
			pos = Random.Range(0, workCases.Count);
		}
		PeriodicToken pt = workCases[pos];
		
		workCases.RemoveAt(pos);
		casesDone.Add(pt);
		
		putMessage.target = pt.gameObject;
		putMessage.Reset();
	}
	
	public void ShowEnd() {
		periodicTable.SetMode(PeriodicTable.SelectMode.Raise, true);
		foreach(PeriodicToken k in casesDone) {
			k.Put();
		}
	}
	
	public void Reset() {
		workCases = new List<PeriodicToken>();
		casesDone = new HashSet<PeriodicToken>();
		foreach(PeriodicToken j in cases) {
			workCases.Add(j);
		}
	}
}
