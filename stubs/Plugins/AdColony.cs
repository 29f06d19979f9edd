// Stand-in for the AdColony video ad plug-in: videos are available once configured and always play to the end.
public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool ad_shown);

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;

	static bool m_Configured;

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		m_Configured = true;
	}

	public static bool IsVideoAvailable(string zone_id)
	{
		return m_Configured;
	}

	public static void ShowVideoAd(string zone_id)
	{
		if (OnVideoStarted != null)
			OnVideoStarted();
		if (OnVideoFinished != null)
			OnVideoFinished(true);
	}
}
