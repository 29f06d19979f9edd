/*
 * The game's text lookup: the current language's text for a key from NGUI's Localization (a key it
 * lacks shows as itself), with any arguments formatted into it.
 */
public class Locale
{
	public static string Get(string key, params object[] args)
	{
		string text = Localization.Get(key);
		return args.Length > 0 ? string.Format(text, args) : text;
	}
}
