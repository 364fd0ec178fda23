using UnityEngine;

/// <summary>
/// Build constants and the interface language, readable from anywhere without an instance.
/// </summary>
public static class GlobalSettings
{
	// Index into every per-language TextAsset array: 0 EN, 1 PT, 2 ES.
	public static int languageIndex = 0;
	public static int[] supportedLanguages = new int[]{ 0 };

	// Also the key of the local analytics file and the base of the AppNames message ids.
	public static string appName = "Lessons";
	public static string appDisplayName = "3D Lessons";

	public static int macroVersion = 1;
	public static int microVersion = 0;
	public static int miniVersion = 0;

	public static bool indiVersion = false;
}
