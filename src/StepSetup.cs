using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One lesson step as set up in the inspector; SetupStep reads every list and array here, so leave
/// them empty rather than null.
/// </summary>
[System.Serializable]
public class StepSetup {
  /// <summary>
  /// The stepID
  /// </summary>
  public string stepID;
  /// <summary>
  /// The object to select on this step
  /// </summary>
  public SelectableObject toSelect;
  /// <summary>
  /// The relevant objects of this step
  /// </summary>
  public List<GameObject> relevantObjects;
  /// <summary>
  /// The specific html controls
  /// </summary>
  public TextAsset[] specificHtmlControls;
  /// <summary>
  /// Some highlights on this step
  /// </summary>
  public List<HighlightColorSetup> highlights;
  /// <summary>
  /// Some lists of show/hide details on this step
  /// </summary>
  public List<PropertySwitcherSetup> details;
  /// <summary>
  /// Some lists of show/hide transparency on this step
  /// </summary>
  public List<PropertySwitcherSetup> transparent;
  /// <summary>
  /// List of animations we are animating
  /// </summary>
  public List<AnimationControllerSetup> animations;
  /// <summary>
  /// The specificBottomHtmlControls
  /// </summary>
  public TextAsset[] specificBottomHtmlControls;

  /// <summary>
  /// If we should disable all the objects that are not releant on this step (to transition <b>better</b>)
  /// is true by default
  /// </summary>
  public bool hideAllOtherRelevantObjects = true;
  /// <summary>
  /// If we should unhighlight all the other object except the ones that were defined as relevant on this step (on highlight lists)
  /// is true default
  /// </summary>
  public bool unhighlightAllOtherHighlights = true;
}

/// <summary>
/// Compared by reference in the HashSet, so two setups with equal values still count as separate
/// entries.
/// </summary>
[System.Serializable]
public class HighlightColorSetup {
  /// <summary>
  /// The selectable object
  /// </summary>
  public SelectableObject selectable;
  /// <summary>
  /// The color that will be used on the highlight
  /// </summary>
  public Color color;
}

[System.Serializable]
public class PropertySwitcherSetup {
  /// <summary>
  /// The selectable object
  /// </summary>
  public SelectableObject selectable;
  /// <summary>
  /// If this selectable will turn on or off
  /// the property
  /// </summary>
  public bool turnOn;
}

/// <summary>
/// The percentage is passed to the animator as normalized time, so 0.5 means halfway through the
/// clip.
/// </summary>
[System.Serializable]
public class AnimationControllerSetup {
  /// <summary>
  /// The animator that's gonna be animating
  /// </summary>
  public AnimatorControl animator;
  /// <summary>
  /// Will the animation be playing
  /// </summary>
  public bool setPlaying;
  /// <summary>
  /// What percentage of animation should be show
  /// </summary>
  public float percentage;
}
