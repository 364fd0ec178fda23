/*
 * Scales a list of child elements by a shared zoom factor, then shows, positions and allows
 * selection of each one according to its resulting size. The zoom arrives through SlideUpdate, or
 * from currSize every frame when autoUpdate is set. Start must first record each element's
 * direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class Microscopio : MonoBehaviour {
	public float currSize;
	public float minSize = 1;
	public float maxSize = 2;
	public float minShowSize = 0.001f;
	public float maxShowSize = 10;
	public float minSelectSize = 0.1f;
	public float maxSelectSize = 2;
	
	public float moveProp = 1;
	
	public bool autoUpdate;
	
	public List<MicroElement> elements = new List<MicroElement>();
		
	void Start () {
		foreach(MicroElement k in elements) {
			k.SetStartPosition();
		}
	}
	
	void Update () {
		if(autoUpdate) {
			UpdateSizes();
		}
	}
	
	void UpdateSizes() {
		currSize = Mathf.Clamp(currSize, minSize, maxSize);
		foreach(MicroElement k in elements) {
			// For example, size 0.5 at currSize 1.5 gives 0.75, which is shown, selectable, and
			// used as both scale and distance factor.
			float screenSize = k.size * currSize;
			
			bool hidde = screenSize < minShowSize || screenSize > maxShowSize;
			
			if(hidde) {
				k.element.gameObject.SetActive(false);
			} else {
				k.element.gameObject.SetActive(true);
				if(k.scalePosition) {
					k.element.localPosition = k.moveDirection * moveProp * screenSize;
				}
			} 
			
			if(k.selectable != null) {
				
				// Selection is disabled when the scaled size is outside the select range and
				// enabled inside it.
				bool lockSelect = screenSize < minSelectSize || screenSize > maxSelectSize;
				
				if(lockSelect) {
					k.selectable.enabled = false;
				} else {
					k.selectable.enabled = true;
				}
			}
			
			// Scale is applied even to elements that were just hidden.
			k.element.localScale = Vector3.one * screenSize;
		}
	}
	
	void SlideUpdate(float size) {
		currSize = size;
		UpdateSizes();
	}
	
	[System.Serializable]
	public class MicroElement {
		public Transform element;
		public float size = 1;
		public bool scalePosition = true;
		public Vector3 moveDirection;
		public SelectableObject selectable;
		
		public void SetStartPosition() {
			// An element that starts at its local origin gets a zero direction, so it stays at the
			// origin when positioned.
			moveDirection = element.localPosition.normalized;
			if(selectable == null) {
				selectable = element.gameObject.GetComponent<SelectableObject>();
			}
		}
	}
}
