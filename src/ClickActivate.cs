/*
 * Toggles a staged effect on click. SetOn starts the click movers and particles at once, and after
 * delay seconds Update activates the objects, delayed particles, delay movers and the animation.
 * SetOff reverses the immediate effects; the delayed ones are undone either at once
 * (stopDelayedFirst) or after currTime counts back down to zero. When the animation reaches its
 * end, Update switches the effect off and blocks clicks until EnableStart or a re-enable restores
 * switchEnabled. Pauses requested inside a dontStopAnimationIn interval are deferred until the
 * animation frame leaves it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClickActivate : MonoBehaviour {
    public bool restartReverse;

    public List<GameObject> activateObjest = new List<GameObject>();
    public AnimatorControl animationControl;
    bool autoPause;
    public List<Mover> clickMovers = new List<Mover>();
    public List<ParticleSystem> particles = new List<ParticleSystem>();
    public List<Mover> delayMovers = new List<Mover>();
    public List<ParticleSystem> delayParticles = new List<ParticleSystem>();
    float currTime;
    public float delay = 1;
    public bool startAnimationPlaying;
    public float finishDelayParticlesAt;

    bool clicked = false;
    public bool enabledSwitch = true;
    /// <summary>
    /// Whether clicks may switch the effect at all; copied from enabledSwitch on every enable and
    /// cleared when the animation finishes.
    /// </summary>
    bool switchEnabled = true;

    public bool switchAtTheEnd;

    public List<Interval> dontStopAnimationIn = new List<Interval>();

    void Start(){
    }

    public bool resetOnEnable = true;
    void OnEnable(){
        switchEnabled = enabledSwitch;

        if(resetOnEnable)
            Reset();
    }

    /// <summary>
    /// Returns to the initial state: the animation is rewound and paused unless
    /// startAnimationPlaying, all movers are reset, the objects are hidden, and both particle lists
    /// are stopped and cleared.
    /// </summary>
    void Reset(){
        if(animationControl != null){
            animationControl.PlayAnimationAtNormalizedTime(0);
            if(!startAnimationPlaying)
                animationControl.DelayedPause();
        }
        foreach (Mover mover in clickMovers) {
            mover.Reset();
        }
        foreach (Mover mover in delayMovers) {
            mover.Reset();
        }

        ActivateObjects(false);
        
        DeactivateParticles(true);
        DeactivateDelayedParticles(true);
        if(startAnimationPlaying)
            PlayAnimation();

        clicked = false;
    }
    

    void Update(){
        if(autoPause && animationControl != null){
            if(!InInterval(animationControl.GetCurrentAnimationFrame())){
                StopAnimation();
                autoPause = false;
            }
        }

        // currTime rises only while clicked and stops at delay, so the delayed stage fires once
        // per switch-on.
        if(clicked && currTime < delay){
            currTime += Time.deltaTime;
            if(currTime >= delay){

                ActivateObjects(true);


                ActivateDelayedParticles();
                RunDelayMovers();
                PlayAnimation();
                currTime = delay;
            }
        }else if(!clicked && currTime > 0){
            currTime -= Time.deltaTime;
            if(currTime < 0){
                if(!stopDelayedFirst){
                    DeactivateDelayedParticles();
                    nuRDelayMovers();
                }
                currTime = 0;
            }
        }

        if(clicked && animationControl != null){
            // A finishDelayParticlesAt of zero or less turns off the early stop of the delayed
            // particles.
            if(finishDelayParticlesAt > 0 && 
               animationControl.GetCurrentAnimationFrame() 
               > finishDelayParticlesAt){
                DeactivateDelayedParticles();
            }
            // Reaching the animation's end turns the effect off through Switch, since clicked is
            // true here, and blocks new clicks.
            if(animationControl.GetCurrentAnimationTime() 
                >= animationControl.GetTotalAnimationTime()){
                Switch();
                DisableStart();
            }
        }
    }

    public bool stopDelayedFirst;

    public void EnableStart(){
        switchEnabled = true;
    }

    public void DisableStart(){
        switchEnabled = false;
    }

    public void Switch(){
        if(clicked){
            SetOff();
        }else{
           if(switchEnabled)
                SetOn();
        }
    }

    public void SetOn(){
        // Repeated calls while the effect is on are ignored, as are SetOff calls while it is off.
        if(clicked)
            return;
        clicked = true;
        RunMovers();
        
        ActivateParticles();
    }

    public void SetOff(){
        if(!clicked)
            return;
        clicked = false;

        StopAnimation();
        ActivateObjects(false);
        nuRMovers();
        DeactivateParticles();

        if(stopDelayedFirst){
            DeactivateDelayedParticles();
            nuRDelayMovers();
        }
    }

    void SingleClick () {
        if(switchEnabled)
            Switch();
    }

    /// <summary>
    /// If a deferred pause is pending, the animation is still running, so clearing autoPause is
    /// enough and Play is not called.
    /// </summary>
    void PlayAnimation(){
        if(animationControl != null 
            && animationControl.GetCurrentAnimationTime() 
            < animationControl.GetTotalAnimationTime()){
            if(autoPause)
                autoPause = false;
            else
                animationControl.Play();
        }
    }

    /// <summary>
    /// Inside a protected interval the pause is only flagged; Update pauses once the current frame
    /// leaves every interval.
    /// </summary>
    void StopAnimation(){
        if(animationControl != null){
            if(InInterval(animationControl.GetCurrentAnimationFrame()))
                autoPause = true;
            else
                animationControl.Pause();

        }
    }

    void ActivateParticles(){
        foreach (ParticleSystem particle in particles) {
            particle.enableEmission = true;
        }
    }

    void DeactivateParticles(){
        DeactivateParticles(false);
    }

    void DeactivateParticles(bool clear){
        foreach (ParticleSystem particle in particles) {
            particle.enableEmission = false;
            if(clear)
                particle.Clear();
        }
    }

    void ActivateDelayedParticles(){
        foreach (ParticleSystem part in delayParticles) {
            part.enableEmission = true;
        }
    }

    void DeactivateDelayedParticles(){
        DeactivateDelayedParticles(false);
    }

    void DeactivateDelayedParticles(bool clear){
        foreach (ParticleSystem part in delayParticles) {
            part.enableEmission = false;
            if(clear)
                part.Clear();
        }
    }

    void RunDelayMovers(){
        foreach (Mover mover in delayMovers) {
            PlayMover(mover);
        }
    }
   
    void ActivateObjects(bool activate){
        foreach (GameObject obj in activateObjest) {
            obj.SetActive(activate);
        }
    }

	void nuRDelayMovers () {
        foreach (Mover mover in delayMovers) {
            PlayReverseMover(mover);
        }
	}

    void RunMovers(){
        foreach (Mover mover in clickMovers) {
            PlayMover(mover);
        }
    }

    void nuRMovers () {
        foreach (Mover mover in clickMovers) {
            PlayReverseMover(mover);
        }
    }

    [System.Serializable]
    public class Interval{
        public float start;
        public float end;
    }

    /// <summary>
    /// Bounds are exclusive: a frame equal to start or end counts as outside.
    /// </summary>
    bool InInterval(float time){
        foreach (Interval inter in dontStopAnimationIn) {
            if(time > inter.start && time < inter.end){
                return true;
            }
        }
        return false;
    }

    void PlayMover(Mover m){
        m.Play();
    }

    /// <summary>
    /// Looping movers are paused in place rather than reversed.
    /// </summary>
    void PlayReverseMover(Mover m){
        if(!m.loop)
            m.PlayReverse();
        else
            m.Pause();
    }
}
