/*
 * Runs a balance-scale exercise. Start attaches RotationInterpolators to the arm and each plate,
 * turns the descendants of leftPlate, rightPlate and startPosition into slots, and pops a random
 * weight set. PutSet clears the previous round, clones the set's table weights onto start slots
 * and its target onto the right plate; with toComplete it also clones fixed weights and schedules
 * extra targets. Each frame UpdateBalance sums each side and tilts arm and plates. The answer
 * check colours a light and, after a delay from the round start, shows nextActive or nextInactive,
 * until no sets remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Balanca : MonoBehaviour {

	public Transform braco;
	private RotationInterpolator bracoRot;
	public List<Transform> pratos = new List<Transform>();
	public List<RotationInterpolator> pratoRot = new List<RotationInterpolator>();

	public GameObject leftPlate;
	private List<PlatePosition> leftPlatePositions = new List<PlatePosition>();

	public GameObject rightPlate;
	private List<PlatePosition> rightPlatePositions = new List<PlatePosition>();

	public GameObject startPosition;
	private List<Transform> startPositions = new List<Transform>();

	/// <summary>
	/// Weights counted by UpdateBalance: the right side is filled by PutTarget and the left by
	/// PutLeft and RemoveLeft.
	/// </summary>
	private List<Peso> bracoEsquerdo = new List<Peso>();
	private List<Peso> bracoDireito = new List<Peso>();

	public List<ConjuntoPeso> conjuntos = new List<ConjuntoPeso>();

	public float alcance = 15;
	public float rotationSpeed = 1;
	public float proportionCorrection = 1;

	private RotationInterpolator interpolator;

	public Renderer lightColor;
	public Color equalColor;
	public Color diferentColor;

	public GameObject nextActive;
	public GameObject nextInactive;

	/// <summary>
	/// Starts in the past so the delays in CorrectAnswer and WrongAnswer are already met when the
	/// first Reset runs.
	/// </summary>
	private float startTime = -10f;

	[System.Serializable]
	public class PlatePosition
	{
		public Transform position;
		public Peso peso;
	}

	[System.Serializable]
	public class ConjuntoPeso
	{
		public List<Peso> mesa = new List<Peso> ();
		public Peso alvo;
		public List<Peso>  pesosFixos = new List<Peso> ();
		public int extra;
	}


	void Start ()
	{
		if (braco != null) {
			bracoRot = braco.gameObject.AddComponent<RotationInterpolator>();
			bracoRot.speed = rotationSpeed;
			interpolator = bracoRot;
		}

		foreach (Transform prato in pratos) {
			RotationInterpolator _rot = prato.gameObject.AddComponent<RotationInterpolator>();
			pratoRot.Add(_rot);
			_rot.speed = rotationSpeed;
		}
		
		if (leftPlate != null) {
			// GetComponentsInChildren returns every active descendant, not only direct children,
			// so nested transforms also become slots.
			Transform[] children = leftPlate.GetComponentsInChildren<Transform>();
			for (int i = 1; i < children.Length; i++) { // starts at one to ignore itself
				PlatePosition new_preso = new PlatePosition();
				new_preso.position = children[i];
				leftPlatePositions.Add(new_preso);
			}
		}

		if (rightPlate != null) {
			Transform[] children = rightPlate.GetComponentsInChildren<Transform>();
			for (int i = 1; i < children.Length; i++) { // starts at one to ignore itself
				PlatePosition new_preso = new PlatePosition();
				new_preso.position = children[i];
				rightPlatePositions.Add(new_preso);
			}
		}

		if (startPosition != null) {
			Transform[] children = startPosition.GetComponentsInChildren<Transform>();
			for (int i = 1; i < children.Length; i++) { // starts at one to ignore itself
				startPositions.Add(children[i].transform);
			}
		}

		PopRandomSet ();
	}

	private bool match;
	public bool toComplete;
	
	private bool over;

	void Update ()
	{
		if (over)
			return;

		if (interpolator != null && lightColor != null) {
			// Correct needs equal sums and the arm interpolator reporting Match; match is
			// recomputed after this check, so it lags by one frame.
			if (interpolator.Match && match) {
				CheckAnswer(1);
			} else {
				CheckAnswer (-1);
			}
		}

		UpdateBalance ();
	}

	void CheckAnswer (int state)
	{
		if (state == -1) {
			WrongAnswer();
		} else {
			CorrectAnswer();
		}
	}

	void CorrectAnswer ()
	{
		if (lightColor != null) {
			lightColor.material.color = equalColor;
		}

		// The next button needs extraTimeout + 1 seconds since the round began, e.g. 2 s with the
		// default 1, while the wrong state needs only extraTimeout + 0.1.
		if (Time.time - startTime >= extraTimeout + 1) {
			ActivateNextButton(true);
		}
	}

	void WrongAnswer ()
	{
		if (lightColor != null) {
			lightColor.material.color = diferentColor;
		}

		if (Time.time - startTime >= extraTimeout + 0.1f) {
			ActivateNextButton(false);
		}
	}

	void ActivateNextButton (bool activeNext)
	{
		if (nextActive != null) {
			nextActive.SetActive(activeNext);
		}
		if (nextInactive != null) {
			nextInactive.SetActive(!activeNext);
		}
	}

	void UpdateBalance ()
	{	
		int somaEsquerda = 0;
		foreach (Peso peso in bracoEsquerdo) {
			somaEsquerda += peso.peso;
		}

		int somaDireita = 0;
		foreach (Peso peso in bracoDireito) {
			somaDireita += peso.peso;
		}

		float magnitude;
		// magnitude is the signed difference over the larger sum: right 3 and left 1 give 2/3, and
		// one empty side gives ±1.
		if (somaDireita == 0 && somaEsquerda == 0 ) {
			magnitude = 0;
		} else {
			// formula eh : soma da direita - soma da esquerda / maximo entre as duas
			magnitude = (float) (somaDireita - somaEsquerda) / Mathf.Max(somaDireita, somaEsquerda);
		}

		// formula eh : onde a magnitude eh 0, os pesos sao os mesmos
		if (magnitude == 0) {
			match = true;
		} else {
			match = false;
		}

		float sinal = 1;
		if (magnitude < 0) {
			sinal = -1;
		}
		
		// With proportionCorrection 1 this equals magnitude; with 2, magnitude 2/3 becomes 1 -
		// (1/3)^2 ≈ 0.89, which times alcance 15 is about 13.3 degrees.
		float magnitude2 = (1 - (Mathf.Pow(1 - Mathf.Abs(magnitude), proportionCorrection))) * sinal;
		SetBalance (magnitude2 * alcance);
	}

	public float extraTimeout = 1;
	private HashSet<GameObject> objectsToDestroy = new HashSet<GameObject>();

	public void PutSet(int index)
	{
		// Out-of-range indices are ignored and nothing is reset.
		if (index < 0 || index >= conjuntos.Count) {
			return;
		}

		ConjuntoPeso _conj = conjuntos[index];
		PutSet(_conj);
	}

	public void PutSet(ConjuntoPeso cp)
	{
		// Reset runs first, so the previous clones are destroyed and every slot is freed before
		// new weights are placed.
		Reset ();

		// points
		for (int i = 0; i < cp.mesa.Count && i < startPositions.Count; i++) {
			// Table weights beyond the number of start slots are not cloned.
			GameObject peso_obj = CloneObject(cp.mesa[i].gameObject);
			peso_obj.transform.position = startPositions[i].position;
			
			objectsToDestroy.Add(peso_obj);
		}

		PutTarget(cp.alvo.gameObject);
		
		if (toComplete) {
			// fixed
			foreach (Peso p in cp.pesosFixos) {
				GameObject peso_obj = CloneObject(p.gameObject);
				Peso _p = peso_obj.GetComponent<Peso>();
				_p.SwitchOnPlate();
				_p.target = true;
				
				objectsToDestroy.Add(peso_obj);
			}
			
			// extra
			for (int i = 0; i < cp.extra; i++) {
				// The extra copies are stacked here and placed later by PutExtraTargets, named in
				// a DelayedMessage set to extraTimeout seconds.
				toPut.Push(cp.alvo);
			}
			DelayedMessage mess = gameObject.AddComponent<DelayedMessage>();
			mess.message = "PutExtraTargets";
			mess.time = extraTimeout;
		}

		if (interpolator != null) {
			interpolator.Jump(0.9f);
		}
	}
	
	Stack<Peso> toPut = new Stack<Peso>();
	void PutExtraTargets ()
	{
		// Each copy takes the next free right slot, and PutTarget places nothing once every slot
		// is taken.
		while(toPut.Count > 0) {
			PutTarget(toPut.Pop().gameObject);
		}
		
		toPut = new Stack<Peso>();
	}

	public void PutRandomSet()
	{
		int index = Random.Range (0, conjuntos.Count);
		PutSet (index);
	}

	public void PopRandomSet()
	{
		// With every set used, the board is cleared, both next buttons are hidden, and over stops
		// Update.
		if (conjuntos.Count == 0) {
			Reset();
			if (nextActive != null) {
				nextActive.SetActive(false);
			}
			if (nextInactive != null) {
				nextInactive.SetActive(false);
			}
			over = true;
			return;
		}

		int index = Random.Range (0, conjuntos.Count);
		ConjuntoPeso _conj = conjuntos [index];
		// Removing the chosen set keeps PopRandomSet from showing it twice.
		conjuntos.RemoveAt (index);
		PutSet (_conj);
	}

	private void PutTarget (GameObject peso)
	{
		foreach (PlatePosition plate in rightPlatePositions) {
			if (plate.peso == null) {
				GameObject peso_obj = CloneObject (peso);
				peso_obj.transform.position = plate.position.position;
				peso_obj.transform.parent = plate.position.parent;
				Peso _peso = peso_obj.GetComponent<Peso> ();
				_peso.target = true;
				plate.peso = _peso;
				bracoDireito.Add (_peso);
				objectsToDestroy.Add (peso_obj);
				return;
			}		
		}
	}

	public GameObject CloneObject (GameObject objectToClone)
	{
		GameObject _obj = (GameObject) Instantiate (objectToClone);
		_obj.SetActive (true);
		_obj.transform.rotation = objectToClone.transform.rotation;
		// Copies the source's world scale into the clone's localScale, and the clone is activated
		// even when its source is inactive.
		_obj.transform.localScale = objectToClone.transform.lossyScale;
		
		return _obj;
	}

	private void Reset ()
	{
		foreach (GameObject obj in objectsToDestroy) {
			Destroy(obj);
		}

		bracoDireito = new List<Peso> ();
		bracoEsquerdo = new List<Peso> ();
		objectsToDestroy = new HashSet<GameObject>();

		foreach (PlatePosition plate in rightPlatePositions) {
			plate.peso = null;
		}

		foreach (PlatePosition plate in leftPlatePositions) {
			plate.peso = null;
		}

		// WrongAnswer runs before startTime is refreshed, so its delay is measured from the
		// previous start.
		WrongAnswer();
		startTime = Time.time;
	}

	private void SetBalance (float angle)
	{
		if (braco != null) {
			Quaternion _new = new Quaternion(0,0,0,0);
			// The arm and the plates get opposite Y angles, so the plates counter-rotate against
			// the arm.
			_new.eulerAngles = new Vector3(0, -angle, 0);
			bracoRot.target = _new;
		}
		
		foreach (RotationInterpolator prato in pratoRot) {
			
			Quaternion _new = new Quaternion(0,0,0,0);
			_new.eulerAngles = new Vector3(0, angle, 0);
			prato.target = _new;
		}
	}
	
	/// <summary>
	/// Returns false when every left slot is taken; otherwise the weight is sent to the first free
	/// slot and counted.
	/// </summary>
	public bool PutLeft (Peso peso)
	{
		foreach (PlatePosition plate in leftPlatePositions) {
			if (plate.peso == null) {
				plate.peso = peso;
				peso.SetTarget(plate.position);
				bracoEsquerdo.Add(peso);
				return true;
			}			
		}
		return false;
	}

	public bool RemoveLeft (Peso peso)
	{
		foreach (PlatePosition plate in leftPlatePositions) {
			if (plate.peso == peso) {
				plate.peso = null;
				if (bracoEsquerdo.Contains(peso)) {
					bracoEsquerdo.Remove(peso);
				}
				return true;
			}			
		}
		return false;
	}
}
