using System;

/// <summary>
/// The state of one selectable, found again by its unique id: highlighted (and the colour, six hex
/// digits), transparent, showing its detail, and active.
/// </summary>
[Serializable]
public class SavedSelectedObject {

	public string objID;
	public bool highlighted;
	public string highlightColor;
	public bool isTransparent;
	public bool showingDetail;
	public bool active;
}
