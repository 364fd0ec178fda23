using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UniqueLessonManager is used to create, we it's needed, modifications in the main Lesson Manager
/// </summary>
public abstract class UniqueLessonManager : MonoBehaviour {

  //STATIC OBJECT
  private static UniqueLessonManager instance;
  /// <summary>
  /// The singleton
  /// </summary>
  public static UniqueLessonManager Instance {
    get {
      if (instance != null) {
        return instance;
      }
      // The scene object must be named exactly "UniqueLessonManager"; the lookup result is cached
      // once found, and null is returned again on every call until it exists.
      GameObject obj = GameObject.Find("UniqueLessonManager");
      if (obj != null) {
        UniqueLessonManager man = obj.GetComponent<UniqueLessonManager>();
        if (man != null) {
          instance = man;
        }
      }
      return instance;
    }
  }

  /// <summary>
  /// Common aggregator
  /// </summary>
  protected SelectManager selectManager;
  /// <summary>
  /// Common aggregator
  /// </summary>
  protected ModeManager modeManager;
  /// <summary>
  /// Common aggregator
  /// </summary>
  protected HtmlManager htmlManager;
  /// <summary>
  /// Common aggregator
  /// </summary>
  protected AnimationManager animationManager;
  /// <summary>
  /// Common aggregator
  /// </summary>
  protected CameraHover cameraHover;
  private RightSideHtmlsManager rightSideHtmlManager;
  private ObjectsControlHtmlsManager bottomHtmlMananer;
  /// <summary>
  /// The default select used in this lesson
  /// </summary>
  protected SelectableObject defaultSelect;
  /// <summary>
  /// The setup for each of the steps of this lesson
  /// </summary>
  public List<StepSetup> stepsSetup = new List<StepSetup>();
  /// <summary>
  /// Relevant objects that are used in this lesson
  /// </summary>
  protected HashSet<GameObject> allRelevantObjects = new HashSet<GameObject>();
  //all highlights
  private HashSet<HighlightColorSetup> allHighlights = new HashSet<HighlightColorSetup>();

  //LessonID-StepSetup hash
  private Dictionary<string, StepSetup> steps = new Dictionary<string, StepSetup>();

  void Start() {
    selectManager = SelectManager.Instance;
    modeManager = ModeManager.Instance;
    htmlManager = HtmlManager.Instance;
    animationManager = AnimationManager.Instance;
    cameraHover = Camera.main.GetComponent<CameraHover>();
    rightSideHtmlManager = htmlManager.GetComponent<RightSideHtmlsManager>();
    bottomHtmlMananer = htmlManager.GetComponent<ObjectsControlHtmlsManager>();

    // The collections are rebuilt here so the union covers only the steps listed in stepsSetup at
    // Start, not anything added earlier.
    allRelevantObjects = new HashSet<GameObject>();
    allHighlights = new HashSet<HighlightColorSetup>();
    steps = new Dictionary<string, StepSetup>();
    foreach (StepSetup step in stepsSetup) {
      // Dictionary.Add throws on a duplicate stepID, so every step in the list must carry a unique
      // ID.
      steps.Add(step.stepID, step);
      foreach (GameObject go in step.relevantObjects) {
        if (!allRelevantObjects.Contains(go)) {
          allRelevantObjects.Add(go);
        }
      }
      // The selected object counts as relevant too, so other steps can hide it when
      // hideAllOtherRelevantObjects is set.
      if (step.toSelect != null
          && !allRelevantObjects.Contains(step.toSelect.gameObject)) {
        allRelevantObjects.Add(step.toSelect.gameObject);
      }
      foreach (HighlightColorSetup hcs in step.highlights) {
        if (!allHighlights.Contains(hcs)) {
          allHighlights.Add(hcs);
        }
      }
    }

    // Initialize runs after the step tables are built, so subclasses can already query steps and
    // relevant objects.
    Initialize();

    // Only on iOS are the quit button and its label hidden; Find must locate both objects or this
    // throws.
    if (XApplicationPlatform.isiOS) {
      GameObject.Find("MenuQuitApp").SetActive(false);
      GameObject.Find("MenuQuitAppLabel").SetActive(false);
    }
  }

  /// <summary>
  /// Initialize this lesson manager
  /// </summary>
  protected virtual void Initialize() { }

  /// <summary>
  /// Callback for when an object is selected
  /// </summary>
  /// <param name="obj">the object that is selected</param>
  public virtual void ObjectWasSelected(SelectableObject obj) { }

  /// <summary>
  /// Callback for when a Step is selected
  /// </summary>
  /// <param name="stepID">the ID of the Step</param>
  public virtual void StepWasSelected(string stepID) { }

  /// <summary>
  /// Callback for when a unique actions is selected
  /// </summary>
  /// <param name="name">The name of the action</param>
  public virtual void ExecuteUniqueAction(string name) { }

  /// <summary>
  /// Callback for when the cross-sectioning feature changes
  /// </summary>
  /// <param name="obj">The object to cross-section</param>
  /// <param name="showing">If we are showing or not</param>
  public virtual void CrossSectionHasChanged(SelectableObject obj, bool showing) { }

  /// <summary>
  /// If we should lock the camera input
  /// </summary>
  /// <returns>If we should lock the camera movement</returns>
  public virtual bool ShouldLockCameraInput() {
    return false;
  }

  /// <summary>
  /// If we should lock the rotation or not
  /// </summary>
  /// <returns>If the rotation will be locked</returns>
  public virtual bool LockRotationForCamera() {
    return false;
  }

  /// <summary>
  /// Callback for when a control slider moves
  /// </summary>
  /// <param name="sliderID">The id of the slider that moved</param>
  /// <param name="sliderValue">The value at which the slider is now</param>
  public virtual void ControlSliderValueChanged(string sliderID, float sliderValue) { }

  /// <summary>
  /// Callback for when the user change the mode
  /// </summary>
  /// <param name="newMode">The new mode</param>
  public virtual void ModeChanged(ModeManager.Mode newMode ) { }


  /// <summary>
  /// Sets a particular step
  /// </summary>
  /// <param name="stepID">Step identifier</param>
  public void SetupStep(string stepID) {

    // An unknown step ID is ignored and leaves the scene unchanged.
    if (!steps.ContainsKey(stepID)) {
      return;
    }

    StepSetup step = steps[stepID];

    //handle objects
    foreach (GameObject go in allRelevantObjects) {
      if (go == null) {
        Debug.LogWarning("Objecto Null!!! " + stepID);
        continue;
      }

      // toSelect may be null, so it is only compared when the step assigns a selectable.
      if (step.relevantObjects.Contains(go) // if this step contains this relevant object 
       || (step.toSelect != null && step.toSelect.gameObject == go)) { // or this object is the one being selected on this step
        // An object that is already active gets no new OnEnable from SetActive, so the message is
        // broadcast to rerun its enable logic.
        if (go.activeSelf) {
          go.BroadcastMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
        }
        go.SetActive(true);
      }
      else {
        // With the flag off, objects from earlier steps stay in whatever state they had.
        if (step.hideAllOtherRelevantObjects) {
          go.SetActive(false);
        }
      }
    }

    //handle rightContent
    if (step.specificHtmlControls.Length > GlobalSettings.languageIndex) {
      rightSideHtmlManager.ShowSpecificContent(step.specificHtmlControls[GlobalSettings.languageIndex]);
    }
    else {
      rightSideHtmlManager.ShowSpecificContent(null);
    }

    //handle bottom html
    if (step.specificBottomHtmlControls.Length > GlobalSettings.languageIndex) {
      bottomHtmlMananer.CreateUI(step.specificBottomHtmlControls[GlobalSettings.languageIndex]);
    }
    else {
      bottomHtmlMananer.HideUI();
    }

    //highlights, unhighlight all the others
    if (step.unhighlightAllOtherHighlights) {
      foreach (HighlightColorSetup hcs in allHighlights) {
        if (!step.highlights.Contains(hcs)) {
          hcs.selectable.Highlight(false, hcs.color);
        }
      }
    }

    //highlight the relevant objects
    foreach (HighlightColorSetup hcs in allHighlights) {
      if (step.highlights.Contains(hcs)) {
        hcs.selectable.Highlight(true, hcs.color);
      }
    }

    //handle details/transparency
    foreach (PropertySwitcherSetup piss in step.details) {
      piss.selectable.ShowDetail(piss.turnOn);
    }

    foreach (PropertySwitcherSetup piss in step.transparent) {
      piss.selectable.SetTransparent(piss.turnOn);
    }

    //handle animations
    foreach (AnimationControllerSetup acs in step.animations) {
      if (acs == null) {
        continue;
      }

      if (acs.animator == null) {
        continue;
      }

      //before doing anything on it, set the time to the percentage
      acs.animator.PlayAnimationAtNormalizedTime(acs.percentage);

      if (!acs.setPlaying) {
        acs.animator.PlayAnimationAtNormalizedTime(acs.percentage);
        acs.animator.DelayedPause();
      }
      else {
        acs.animator.Unpause();
        acs.animator.PlayAnimationAtNormalizedTime(acs.percentage);
        // Playback is forced again two frames later, after anything else that runs this frame
        // could have paused it.
        StartCoroutine(SetAnimPlaying(acs.animator, acs.percentage));
      }
    }

    // The recorded default select is this step's target and is selected last, after all visibility
    // changes.
    this.defaultSelect = step.toSelect;
    if (step.toSelect != null && step.toSelect.gameObject.activeSelf) {
      step.toSelect.gameObject.BroadcastMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
    }
    selectManager.Select(step.toSelect);
  }

  /// <summary>
  /// Waits two frames, then resumes the animator at the given normalized time.
  /// </summary>
  System.Collections.IEnumerator SetAnimPlaying(AnimatorControl animation, float time) {
    yield return null;
    yield return null;
    animation.Unpause();
    animation.PlayAnimationAtNormalizedTime(time);
  }

  /// <summary>
  /// Gets a step
  /// </summary>
  /// <returns>The step setup.</returns>
  /// <param name="stepID">Step Identifier.</param>
  public StepSetup GetStepSetup(string stepID) {
    // Throws KeyNotFoundException for an unknown ID; check HasStepSetup first.
    return steps[stepID];
  }

  /// <summary>
  /// Determines if this instance has the step.
  /// </summary>
  /// <returns><c>true</c> if this instance has the step; otherwise, <c>false</c>.</returns>
  /// <param name="stepID">Step identifier.</param>
  public bool HasStepSetup(string stepID) {
    return steps.ContainsKey(stepID);
  }

  /// <summary>
  /// Gets the step relevantObjects list
  /// </summary>
  /// <returns>The step objects list</returns>
  /// <param name="step">The ID of the Step</param>
  protected List<GameObject> GetStepObjects(string step) {
    foreach (StepSetup ss in this.stepsSetup) {
      if (ss.stepID == step) {
        return ss.relevantObjects;
      }
    }
    return new List<GameObject>();
  }

}
