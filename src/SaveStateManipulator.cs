using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Writes and reads session files: &lt;folder&gt;/&lt;fileName&gt;.xml, the XmlSerializer form of a
/// SaveState.
/// </summary>
public static class SaveStateManipulator {

	/// <summary>
	/// Creates the folder first, so the preview image can be written beside the file afterwards.
	/// </summary>
	public static void PersistSaveState(string folder, string fileName, SaveState s){
		Directory.CreateDirectory(folder);
		XmlSerializer serializer = new XmlSerializer(typeof(SaveState));
		using(StreamWriter writer = new StreamWriter(folder + "/" + fileName + ".xml")){
			serializer.Serialize(writer, s);
		}
	}

	/// <summary>
	/// Takes the path without ".xml"; returns null when the file is missing or is not a save state.
	/// </summary>
	public static SaveState LoadSaveState(string pathWithoutExt){
		try{
			XmlSerializer serializer = new XmlSerializer(typeof(SaveState));
			using(StreamReader reader = new StreamReader(pathWithoutExt + ".xml")){
				return (SaveState)serializer.Deserialize(reader);
			}
		}catch(System.Exception e){
			Debug.Log("Could not read the save state " + pathWithoutExt + ": " + e.Message);
			return null;
		}
	}
}
