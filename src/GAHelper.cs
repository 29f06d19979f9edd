/*
 * Reports the screens the player visits to analytics; with no analytics service here, to the log.
 */
public class GAHelper
{
	public static void GAScreen(string screen, int value)
	{
		Util.DebugLog("GAScreen - " + screen + " : " + value);
	}
}
