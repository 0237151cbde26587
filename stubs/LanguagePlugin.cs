// Stands in for the game's native language plug-in (its class name as the scripts call it):
// the system's UI language as 0 English, 1 German, 2 French, and 0 for any other.
using System.Globalization;

public static class SomersaultPlugin
{
	public static int GetLanguage()
	{
		switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
		{
			case "de": return 1;
			case "fr": return 2;
			default: return 0;
		}
	}
}
