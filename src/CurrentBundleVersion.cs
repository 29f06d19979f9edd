/*
 * The version of the game's build, which GameInfo reads as its client version.
 */
public class CurrentBundleVersion
{
	public static readonly string version = "4.7";
}
