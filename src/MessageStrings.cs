/// <summary>
/// Interface texts by id in the current language; the older name of LanguageManager's default table.
/// </summary>
public static class MessageStrings
{
	public static string GetMessage(string key) {
		return LanguageManager.GetMessage(key);
	}
}
