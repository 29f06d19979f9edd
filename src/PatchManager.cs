/*
 * Tells whether the data patch has been applied; the game's data ships with it, so there is none to wait for.
 */
public class PatchManager
{
	public static bool IsDone()
	{
		return true;
	}
}
