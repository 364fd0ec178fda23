using System;

/// <summary>
/// A saved class session, written and read whole with XmlSerializer (SaveStateManipulator). A new
/// state comes with its data, which SaveManager fills at once.
/// </summary>
[Serializable]
public class SaveState {

	public SaveStateData data = new SaveStateData();
}
