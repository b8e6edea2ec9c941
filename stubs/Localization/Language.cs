// Stand-in for the localization plug-in's Language class (the game reaches it through LocalizationPluginStrategy).
// The plug-in's translation sheets do not ship with the project, so no sheet holds a key: a lookup returns the key itself.
public static class Language
{
	public static string GetAllSheets(string key)
	{
		return key;
	}
}
