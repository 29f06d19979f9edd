using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	internal static void Boot(bool online)
	{
		TestServer.ResetGame();
		Engine.Reset();
		Engine.PlayerPrefsPath = Path.GetTempFileName();
		Host.Start(online);
	}

	[Fact]
	public void SplashShowsLogosThenTitleAndATapOpensLogin()
	{
		Boot(false);
		SplashManager splash = Object.FindObjectOfType<SplashManager>();
		Assert.True(splash.m_Logo1.activeSelf);
		splash.OnClick();
		Assert.False(splash.m_LoginUI.activeSelf);
		Engine.Run(3f);
		Assert.False(splash.m_Logo1.activeSelf);
		Assert.True(splash.m_Logo2.activeSelf);
		Engine.Run(3f);
		Assert.True(splash.m_Title.activeSelf);
		Host.Execute("click SplashManager", TextWriter.Null);
		Assert.True(splash.m_LoginUI.activeSelf);
		Assert.Contains("Play offline", Host.Screen());
		Assert.DoesNotContain(Host.Screen(), text => text.EndsWith(" FPS"));

		// A tester's account (user code 3) sees the frame rate from the next start on.
		PlayerInfo.Instance.m_UserCode = 3;
		Host.Execute("load SplashScene01", TextWriter.Null);
		Engine.Run(1f);
		Assert.Contains("30.00 FPS", Host.Screen());
	}

	// A device whose decimal separator is a comma reads the build's version as the same number,
	// so the version gates pick the same branches (the server's protocol version among them).
	[Fact]
	public void ACommaDecimalDeviceStartsAtTheBuildsVersion()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		try
		{
			Boot(false);
			Assert.Equal(23, ServerManager.version);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
