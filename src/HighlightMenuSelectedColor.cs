/*
 * Each frame reads the highlight color name from SelectManager, tints this widget to match, and
 * moves it to that color's slot; an unknown name is treated like yellow.
 */
using UnityEngine;

public class HighlightMenuSelectedColor : MonoBehaviour {

  SelectManager manager;
  UIWidget widget;
  UIPositionElement anchor; //might be a label or a sprite, both has this class invisible as a base class

  void Awake () 
  {
    manager = SelectManager.Instance;
    widget = gameObject.GetComponent<UIWidget>();
    anchor = gameObject.GetComponent<UIPositionElement>();
  }
  /// <summary>
  /// Nothing is cached, so a change in SelectManager shows up on the next frame.
  /// </summary>
  void Update () 
  {
    string color = manager.GetHighlightColor();
    
    // The slots form two rows, at y 0.091 and 0.144, of five columns at x -0.487, -0.436, -0.386,
    // -0.336 and -0.286, one slot per named color.
    if(color == "yellow")
    {
      anchor.relativePos = new Vector2(-0.286f,0.091f);
      widget.color = Color.yellow;
    }
    else if(color == "blue")
    {
      anchor.relativePos = new Vector2(-0.487f,0.144f);
      widget.color = Color.blue;
    }
    else if(color == "green")
    {
      anchor.relativePos = new Vector2(-0.386f,0.144f);
      widget.color = Color.green;
    }
    else if(color == "red")
    {
      anchor.relativePos = new Vector2(-0.436f,0.144f);
      widget.color = Color.red;
    }
    else if(color == "orange")
    {
      anchor.relativePos = new Vector2(-0.286f,0.144f);
      // Orange is full red with 0.6 green.
      widget.color = new Color(255f/255f, 153f/255f, 0);
    }
    else if(color == "purple")
    {
      anchor.relativePos = new Vector2(-0.487f,0.091f);
      widget.color = new Color(255f/255f, 0, 255f/255f);
    }
    else if(color == "lightBlue")
    {
      anchor.relativePos = new Vector2(-0.386f,0.091f);
      widget.color = new Color(0.5f,0.5f,1f);
    }
    else if(color == "lightGreen")
    {
      anchor.relativePos = new Vector2(-0.336f,0.091f);
      widget.color = new Color(0.45f,1f,0.45f);
    }
    else if(color == "pink")
    {
      anchor.relativePos = new Vector2(-0.336f,0.144f);
      widget.color = new Color(1f,0.5f,0.5f);
    }
    else if(color == "brown")
    {
      anchor.relativePos = new Vector2(-0.436f,0.091f);
      widget.color = new Color(0.77f,0.43f,0.16f);
    }
    else
    {
      anchor.relativePos = new Vector2(-0.286f,0.091f);
      widget.color = Color.yellow;
    }
  }
}
