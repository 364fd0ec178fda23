/*
 * Plays a pair of camera animations, one for position and one for target, alternately forward and
 * backward on each Play call. At the start of a run it selects start or end. While the run lasts,
 * Update suppresses camera input each frame, then selects the object at the far end once both
 * animations have stopped.
 */
using UnityEngine;

public class DynamicCamera : MonoBehaviour {

    public Animation cameraPos;
    public Animation cameraTarget;
    public SelectableObject start;
    public SelectableObject end;
    bool playing;
    SelectManager selectManager;
    ModeManager modeManager;

    public bool reverse;
    public bool lockCamera = true;
    // Use this for initialization
    void Start () {
        selectManager = GameObject.Find("SelectManager").GetComponent<SelectManager>();
        modeManager = GameObject.Find("ModeManager").GetComponent<ModeManager>();
    }
	
	// Update is called once per frame
	void Update () {
        if(playing){
            modeManager.MomentarilyIgnoreCameraInput();
            if (!cameraPos.isPlaying && !cameraTarget.isPlaying){
                playing = false;
                // Play has already flipped reverse, so it is true after a forward run.
                if(reverse)
                    selectManager.Select(end);
                else
                    selectManager.Select(start);
            }
        }

	}

    public void Play(){
        // Calls during a run are ignored, so the direction cannot flip mid-run.
        if(playing)
            return;
        if(!reverse)
            Foward();
        else
            Backward();

        reverse = !reverse;
    }

    public void Foward(){
        playing = true;
        selectManager.Select(start);
        foreach (AnimationState state in cameraPos) {
            state.speed = 1;
        }
        foreach (AnimationState state in cameraTarget) {
            state.speed = 1;
        }
        cameraPos.Play();
        cameraTarget.Play();
    }

    public void Backward(){
        playing = true;
        selectManager.Select(end);
        foreach (AnimationState state in cameraPos) {
            // Each state starts at its last frame with negative speed, so the clip plays from end
            // to start.
            state.time = state.length;
            state.speed = -1;
        }
        foreach (AnimationState state in cameraTarget) {
            state.time = state.length;
            state.speed = -1;
        }
        cameraPos.Play();
        cameraTarget.Play();
    }
}
