using UnityEngine;

/// <summary>
/// Tints the cover of the top logo like the lesson tag pinned next to it: brighter while that
/// lesson is the selected one.
/// </summary>
public class TopLogoColorSetter : MonoBehaviour
{
	// The two colors of the header tags (see TopHtmlMobilePlane).
	private Color selectedColor = new Color32(0xf4, 0xf6, 0xff, 0xff);
	private Color unselectedColor = new Color32(0xeb, 0xef, 0xff, 0xff);

	public void Select(bool selected)
	{
		gameObject.GetComponent<UIWidget>().color = selected ? selectedColor : unselectedColor;
	}
}
