/*
 * Each frame, once toLoad names a level that can be loaded, it loads that level, either replacing
 * the scene or additively. It then destroys this component, so the load happens only once.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

	public bool additive;
	public string toLoad = string.Empty;

	// Update is called once per frame
	void Update () {
		if ( toLoad != string.Empty && Application.CanStreamedLevelBeLoaded( toLoad )) {
			if ( !additive )
				Application.LoadLevel( toLoad );
			else
				Application.LoadLevelAdditive( toLoad );

			Destroy( this );
		}
	}
}
