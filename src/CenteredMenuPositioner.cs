using UnityEngine;

/// <summary>
/// On the background of the object controls strip: reports the strip's rectangle on the screen
/// exactly as TopHtmlPlacer does for the header, which sizes the html of the controls.
/// </summary>
public class CenteredMenuPositioner : TopHtmlPlacer {
}
