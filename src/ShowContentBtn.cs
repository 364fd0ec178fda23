/*
 * Drives one content button for either the left or the right HTML area, chosen by rightSide. On
 * the left it switches between selecting the next step and showing the index, with its sprite and
 * label following HtmlManager. On the right it shows or hides the area and restyles itself from
 * the area's showing percentage.
 */
using UnityEngine;

public class ShowContentBtn : MonoBehaviour 
{
  UIPlaceHTMLRendererArea area;
  HtmlManager manager;
  UISprite mySprite;
  //only used when and if it is rightSide
  UIWidget myWidget;
  UIHtmlButtonLabel myLabel;

  public bool rightSide = false;

  string showRightImg = "BottomMenuShow";
  string hideRightImg = "BottomMenuHide";

  float lastShowing = -1;

	void Start () 
  {
    if( ! rightSide )
      area = ReferenceManager.GetReference("HtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
    else
      area = ReferenceManager.GetReference("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
    
    manager = HtmlManager.Instance;

    // Child names decide which sprite, label and widget are bound; the right side uses different
    // image and widget names.
    Transform[] transforms = 
      transform.parent.gameObject.GetComponentsInChildren<Transform>( true );
    foreach (Transform t in transforms) 
    {
      if( ! rightSide && t.gameObject.name == "ContentBtnImg" )
        mySprite = t.gameObject.GetComponent<UISprite>();
      else if( ! rightSide && t.gameObject.name == "BtnLabel" )
        myLabel = t.gameObject.GetComponent<UIHtmlButtonLabel>();
      else if( rightSide && t.gameObject.name == "MenuBtnImg" )
        mySprite = t.gameObject.GetComponent<UISprite>();
      else if( rightSide && t.gameObject.name == "MenuBtn" )
        myWidget = t.gameObject.GetComponent<UIWidget>();
      else if( rightSide && t.gameObject.name == "BtnLabel" )
        myLabel = t.gameObject.GetComponent<UIHtmlButtonLabel>();
    }
	}
  
  /* For changing state of button */
	void Update () 
  {
    if( rightSide )
    {
      UpdateForRightSide();
      return;
    }


    // With no step selected, the left button keeps its last sprite and label.
    if( manager.GetSelectedStepID() != string.Empty) //only for left size
    {
      if( manager.IsShowingIndex() )
        if( mySprite.spriteName != "BottomConteudo" )
        {
          mySprite.spriteName = "BottomConteudo";
          myLabel.myLabelTextID = LanguageManager.GetMessage("CONTENT_BTN");
        }

      if( ! manager.IsShowingIndex() )
        if( mySprite.spriteName != "BottomIndex" )
        {
          mySprite.spriteName = "BottomIndex";
          myLabel.myLabelTextID = LanguageManager.GetMessage("INDEX_BTN");
        }
    }

	}

  /* When button is pressed, do the trick */
  void OnClick()
  {
    if( rightSide )
    {
      OnClickForRightSide();
      return;
    }
      
    // Without a selected step, a click selects the next step instead of showing the index.
    if( manager.GetSelectedStepID() == string.Empty )
      manager.SelectNextStep();
    else
      manager.ShowIndex();
  }

  void OnClickForRightSide()
  {
    float value = area.GetHtmlShowingPercentage( );
    // Below 10% the area counts as hidden and opens to a quarter; otherwise it closes.
    if( value < .1f )
      area.ShowHtml(0.25f);
    else
      area.HideHtml();
  }

  void UpdateForRightSide()
  {
    float showingPer = area.GetHtmlShowingPercentage();
    // lastShowing starts at -1 so the first frame applies a style; after that, work is skipped
    // until the percentage changes.
    if(showingPer == lastShowing)
      return;
    lastShowing = showingPer;
    // This uses the same 10% threshold as the click, so the style matches what a click will do.
    if(showingPer < .1f) 
    {
      myWidget.color = ModeManager.Instance.buttonBackInactive;
      mySprite.spriteName = showRightImg;
      myLabel.textColor = ModeManager.Instance.buttonImageInactive;
    }
    else 
    {
      myWidget.color = ModeManager.Instance.buttonBackActive;
      mySprite.spriteName = hideRightImg;
      myLabel.textColor = ModeManager.Instance.buttonImageActive;
    }
  }
}
