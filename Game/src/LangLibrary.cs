/*
 * The game's localized strings, by key, in the current language (SmartLocalization, files
 * Resources/Localization/<culture>.txt). A key without a text comes back as itself.
 */
using SmartLocalization;

public static class LangLibrary
{
	public static string GetText(string key)
	{
		return LanguageManager.Instance.GetTextValue(key) ?? key;
	}
}
