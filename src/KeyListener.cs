/*
 * Routes keyboard input to scene objects by polling keys each frame. At Start every inspector
 * token is indexed by its key. Each frame, every indexed key is tested with the single press mode
 * chosen in listenTo. When a key fires, each token bound to it sends its message to its target.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyListener : MonoBehaviour {

	[System.Serializable]
	public class KeyToken {
		public KeyCode key;
		public GameObject target;
		public string message;
	}

	public List<KeyToken> tokens = new List<KeyToken>();
	private HashSet<KeyCode> keys = new HashSet<KeyCode>();
	/// <summary>
	/// Tokens for a key keep their insertion order, and keys mirrors this dictionary's keys so
	/// Update only polls bound keys.
	/// </summary>
	private Dictionary<KeyCode, List<KeyToken>> keyHash = new Dictionary<KeyCode, List<KeyToken>>();

	public enum keyPressCase { onKey, onKeyDown, onKeyUp };
	public keyPressCase listenTo = keyPressCase.onKeyUp;

	// Use this for initialization
	void Start () {
		foreach (KeyToken kt in tokens) {
			AddToken (kt);
		}
	}
	
	// Update is called once per frame
	void Update () {
		foreach (KeyCode key in keys) {
			if (GetInput (key)) {
				foreach (KeyToken kt in keyHash[key]) {
					// DontRequireReceiver makes a target without the named method skip the message
					// silently.
					kt.target.SendMessage (kt.message, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	private bool GetInput( KeyCode key ) {
		switch (listenTo) {
		case keyPressCase.onKey:
			return Input.GetKey (key);
		case keyPressCase.onKeyDown:
			return Input.GetKeyDown (key);
		case keyPressCase.onKeyUp:
			return Input.GetKeyUp (key);
		}

		// Reached only for a listenTo value outside the three enum members.
		return false;
	}

	/// <summary>
	/// Adding the same token twice makes it fire twice per key event, since the per-key list allows
	/// duplicates.
	/// </summary>
	public void AddToken(KeyToken kt) {
		if (!keys.Contains( kt.key )) {
			keys.Add (kt.key);
		}
		
		if (!keyHash.ContainsKey( kt.key )) {
			keyHash.Add (kt.key, new List<KeyToken>());
		}

		keyHash [kt.key].Add (kt);
	}

}
