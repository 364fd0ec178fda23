/*
 * Toggles a laser pointer on each click and swaps its sprite; analytics are reported only when it
 * switches on.
 */
using UnityEngine;

public class LaserPointerBase : MonoBehaviour 
{
  bool activeSelf = false;
  UISprite mySprite;

  void Start () {
    mySprite = gameObject.GetComponent<UISprite>();
  }

  void OnClick()
  {
    activeSelf = ! activeSelf;
    
    if(activeSelf)
    {
      mySprite.spriteName = "LaserPointerActive";
      AnalyticsManager.OnUseTool( AnalyticsManager.ToolType.LaserPointer );
    }
    else
      mySprite.spriteName = "LaserPointerInactive";
  }

  /// <summary>
  /// LaserPointerPoint hides its pointer while this is false.
  /// </summary>
  public bool IsActive()
  {
    return activeSelf;
  }
}
