// The small jobs: options, ads, links out, panels, screen effects and cameras, debug tools.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// All but the shader test get their own TestServer, disposed at the end. They drive the game
/// through Host commands and direct calls, then check the client singletons or the server's stored
/// player.
/// </summary>
public class SmallJobTests
{
	[Fact]
	public void OptionsTurnSoundAndPushOffVibrateAndKeepItAfterARestart()
	{
		using (TestServer server = new TestServer())
		{
			server.Login();
			// Music playing right after login is the baseline that the later volume checks compare
			// against.
			Assert.True(BGMManager.Instance.m_BGMAudioSource.isPlaying);
			Host.Execute("click Button_Option", TextWriter.Null);
			UIOption option = UnityEngine.Object.FindObjectOfType<UIOption>();
			// The push flag is read before any toggle. The toggle is clicked three times below, so
			// after the restart it must read the opposite of this value.
			bool push = PlayerInfo.Instance.isStaminaLacalPushOn;
			Host.Execute("click bgSoundToggle", TextWriter.Null);
			Host.Execute("click effectSoundToggle", TextWriter.Null);
			// Push on (a first start turns it off) sends the device's push ID; off sends none and keeps it.
			Host.Execute("click staminaPushToggle", TextWriter.Null);
			// The toggle's request is answered asynchronously, so the test waits until the server
			// has stored a push ID.
			TestServer.Run(() => server.Player.ContainsKey("pushID"));
			string pushID = (string)server.Player["pushID"];
			Assert.NotEmpty(pushID);
			Host.Execute("click staminaPushToggle", TextWriter.Null);
			// Off is stored as an empty string rather than a removed key, which is why ContainsKey
			// serves only for the first wait.
			TestServer.Run(() => (string)server.Player["pushID"] == "");
			Host.Execute("click staminaPushToggle", TextWriter.Null);
			// Turning push back on must send the same ID as the first time.
			TestServer.Run(() => (string)server.Player["pushID"] == pushID);
			// Vibrations is a running count, so it is snapshotted to check that the slider change
			// causes exactly one vibration.
			int vibrations = Engine.Vibrations;
			Host.Execute("set UISlider.value 1", TextWriter.Null);
			Assert.Equal("OFF", option.bgSoundLabel.text);
			Assert.Equal(0f, BGMManager.Instance.m_BGMAudioSource.volume);
			Assert.Equal(vibrations + 1, Engine.Vibrations);

			// The client restarts against the same server, so each value asserted below must have
			// been saved rather than only held in memory.
			server.Boot(true);
			Assert.False(PlayerInfo.Instance.isBGSoundOn);
			Assert.False(PlayerInfo.Instance.isEffectSoundOn);
			// Three clicks flip push an odd number of times, leaving it opposite to its starting
			// value.
			Assert.NotEqual(push, PlayerInfo.Instance.isStaminaLacalPushOn);
			Assert.Equal(50, PlayerInfo.Instance.m_iVibrateValue);
			Assert.Equal(0f, BGMManager.Instance.m_BGMAudioSource.volume);
		}
	}

	[Fact]
	public void AdsPreloadInTheLobbyAndARevivalVideoRevivesTheHero()
	{
		using (TestServer server = new TestServer())
		{
			// A developer (user code 3), whose debug tools hold the ad test screen.
			server.Server.Store.NewPlayer("LocalPlayer", "")["m_UserCode"] = 3;
			server.Login();
			// Both ads are preloaded at login, before anything asks to show them.
			Assert.True(InterstitialAd.Instance.IsLoaded());
			Assert.True(BannerAd.bannerView.isLoaded);
			// The SmartBanner button toggles the banner: the first press shows it and the second
			// hides it.
			Host.Execute("button SmartBanner", TextWriter.Null);
			Assert.True(BannerAd.bannerView.isShown);
			Host.Execute("button SmartBanner", TextWriter.Null);
			Assert.False(BannerAd.bannerView.isShown);
			// A new preload destroys the banner before it; a destroyed preload is built anew when shown.
			GoogleMobileAds.Api.BannerView banner = BannerAd.bannerView;
			BannerAd smartBanner = Object.FindObjectOfType<GoogleAdsTest>().smartBanner.GetComponent<BannerAd>();
			smartBanner.Prepare();
			Assert.False(banner.isLoaded);
			// With the preload destroyed, the next button press must build and load a new banner.
			smartBanner.DestroyPreloadedAd(false);
			Host.Execute("button SmartBanner", TextWriter.Null);
			Assert.True(BannerAd.bannerView.isLoaded);
			// An interstitial destroyed before a Show is loaded anew, shown, and the next one loaded.
			InterstitialAd.Destroy();
			InterstitialAd.Show();
			Assert.True(InterstitialAd.Instance.IsLoaded());
			// Marking the tutorial finished makes UI_GameStart3 start a round.
			PlayerInfo.Instance.m_TutorialState = (int)PlayerInfo.eTutorialStep.END;
			UIManager.Instance.UI_GameStart3();
			TestServer.Run(() => GameManager.Instance != null && GameManager.Instance.m_IsGameStart);
			GameManager.Instance.m_Hero.ProcessDeath();
			// Advancing 1.5 seconds lets the revival popup come up before its button is clicked.
			Engine.Run(1.5f);
			// This cash snapshot shows that a video revival spends no jade.
			long cash = PlayerInfo.Instance.m_Cash;
			Host.Execute("click m_RevivalBtn", TextWriter.Null);
			Assert.False(UIManager.PopupRevival.gameObject.activeSelf);
			Assert.Equal(cash, PlayerInfo.Instance.m_Cash);
			Assert.True(GameManager.Instance.m_Hero.Life > 0f);
			Assert.True(GameManager.Instance.m_IsGameStart);
			// With the ad-free flag set on the server and a fresh login, no interstitial loads and
			// no banner view is built.
			server.Player["isAdFree"] = true;
			server.Login();
			Assert.True(PlayerInfo.Instance.isAdFree);
			Assert.False(InterstitialAd.Instance.IsLoaded());
			Assert.Null(BannerAd.bannerView);
		}
	}

	[Fact]
	public void TheLobbyVoicePlaysAClipTheWorldMapPlaysTheSelectMusicAndTheOnesEndRestoresIt()
	{
		using (TestServer server = new TestServer())
		{
			server.Login();
			// Login alone is not enough; the lobby scene must finish loading before
			// Character_Voice can be found.
			TestServer.Run(() => UIManager.Instance.m_SceneLoad);
			Host.Execute("click Character_Voice", TextWriter.Null);
			AudioSource voice = GameObject.Find("Character_Voice").GetComponent<AudioSource>();
			Assert.Contains(voice.clip, GameObject.Find("Character_Voice").GetComponent<PlayRandomSound>().clips);
			// Another track is set first so that the stage button's switch to the select music is
			// a visible change.
			BGMManager.Instance.SetBGM("music1");
			Host.Execute("click Btn_Stage", TextWriter.Null);
			Assert.Equal("select", BGMManager.Instance.m_BGMAudioSource.clip.name);
			float volume = BGMManager.Instance.m_BGMAudioSource.volume;
			// Volume is forced to zero here, and showing then hiding the arrow must restore the
			// volume saved above.
			BGMManager.Instance.SetBGMContorl(0f);
			Host.Execute("call UITheOne.SetTheOneArrowobjActive True", TextWriter.Null);
			Host.Execute("call UITheOne.SetTheOneArrowobjActive False", TextWriter.Null);
			Assert.Equal(volume, BGMManager.Instance.m_BGMAudioSource.volume);
		}
	}

	[Fact]
	public void TheHomepageAndServiceCentreButtonsOpenTheirPagesAndThePlusOneButtonAnimatesItsState()
	{
		using (TestServer server = new TestServer())
		{
			server.Login();
			Host.Execute("click Button_Option", TextWriter.Null);
			Host.Execute("click Btn_Homepage", TextWriter.Null);
			// The last opened URL is read, so opens from earlier steps don't affect the check.
			Assert.Equal("http://www.naver.com/", Engine.OpenedUrls[Engine.OpenedUrls.Count - 1]);
			// The On and Off clips alternate with each click.
			Animation plusOne = Object.FindObjectOfType<GooglePlusOne>().animation;
			Host.Execute("click Btn_GooglePlusOne", TextWriter.Null);
			Assert.True(plusOne["PlusOne_On"].enabled);
			Host.Execute("click Btn_GooglePlusOne", TextWriter.Null);
			Assert.True(plusOne["PlusOne_Off"].enabled);
			// The list is cleared so the service-centre check can't pass on the homepage's entry.
			Engine.OpenedUrls.Clear();
			Host.Execute("click Btn_ServiceCenter", TextWriter.Null);
			Assert.Equal("http://www.naver.com/", Engine.OpenedUrls[Engine.OpenedUrls.Count - 1]);
		}
	}

	[Fact]
	public void TheOptionPanelOpensClosesAndAutoCloses()
	{
		using (TestServer server = new TestServer())
		{
			// A returning player whose 14th day of attendance is today: the day's draw ticket comes as mail.
			server.Server.Store.NewPlayer("LocalPlayer", "")["m_AttendCount"] = 13;
			server.Login();
			TestServer.Run(() => UIManager.Instance.m_SceneLoad);
			// The panel is taken from the button's OpenUI, so the test finds it without knowing
			// its name.
			GameObject panel = GameObject.Find("Button_Option").GetComponent<OpenUI>().m_OpenUI;
			Host.Execute("click Button_Option", TextWriter.Null);
			Assert.True(panel.activeSelf);
			Host.Execute("click bgSoundToggle", TextWriter.Null);
			Assert.True(panel.GetComponent<UIOption>().bgSoundToggle.GetComponent<ClickAnimation>().animation["Option_Off"].enabled);
			Host.Execute("click Button_OptionClose", TextWriter.Null);
			// Engine time is advanced before the check, because the panel is only expected to be
			// hidden after this delay and not on the click itself.
			Engine.Run(0.3f);
			Assert.False(panel.activeSelf);
			// The lobby's level-up panel, shown once the gauge has filled, closes by itself.
			GameObject levelUp = UIMainLobbyBG.Instance.m_LevelUP_Panel;
			// The cheat is called twice before the panel is awaited. The panel must then be gone
			// after 2.1 seconds with no input.
			Host.Execute("call UIMainLobbyBG.Cheat_Level", TextWriter.Null);
			Host.Execute("call UIMainLobbyBG.Cheat_Level", TextWriter.Null);
			TestServer.Run(() => levelUp.activeSelf);
			Engine.Run(2.1f);
			Assert.False(levelUp.activeSelf);
			// The ticket's mail, received, moves to the draw panel, which draws an artifact; back moves to the mail.
			GameObject mail = UIManager.Instance.m_UIPresent, draw = UIManager.Instance.m_SkillStore.m_UIItemBuy;
			Host.Execute("click Button_Mail", TextWriter.Null);
			// A title ending in "(1)" shows that the single ticket mail has loaded.
			TestServer.Run(() => mail.GetComponent<UI_Mail>().m_MessageTitleLable.text.EndsWith("(1)"));
			Engine.Step();
			Host.Execute("click m_MessageGetReward", TextWriter.Null);
			TestServer.Run(() => draw.activeSelf);
			Assert.False(mail.activeSelf);
			TestServer.Run(() => PlayerInfo.Instance.m_ArtifactInfos.Count == 1);
			// Advancing 4.5 seconds lets the draw's presentation finish before the back button is
			// used.
			Engine.Run(4.5f);
			Host.Execute("click Btn_MailBack", TextWriter.Null);
			Assert.True(mail.activeSelf);
			Assert.False(draw.activeSelf);
		}
	}

	// A retro film round (the eighth stage) turns the effect on the main camera, which follows the hero
	// as he closes on his foes, and the film's stutter shakes it down now and then.
	[Fact]
	public void RetroFilmEffectRendersAndShakesTheCameraThatFollowsTheHero()
	{
		using TestServer server = RunTests.Start(UIManager.eStoreType.Stage, 7);
		Assert.Equal(GameMode.eMode.RetroFilmRound, GameMode.m_Mode);
		Camera camera = Camera.main;
		Assert.True(camera.GetComponent<RetroFilmEffect>().enabled);
		Hero hero = GameManager.Instance.m_Hero;
		bool shaken = false, moved = false;
		RunTests.Fight(() =>
		{
			// The camera's x must match the hero's on every fight step. A y below zero counts as a
			// shake, and the fight ends only once both a shake and a move have been seen.
			Assert.Equal(hero.Position.x, camera.transform.position.x);
			shaken |= camera.transform.position.y < 0f;
			moved |= hero.Position.x != 0f;
			return shaken && moved;
		});
		// Unloading the scene mid-round turns the effect off while the FollowPlayer it reads is still there.
		string thrown = null;
		// Exceptions logged during the unload are captured here, because they reach the log and
		// not the test.
		Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) thrown = text; };
		Application.logMessageReceived += log;
		Host.Execute("load SplashScene01", TextWriter.Null);
		Engine.Step();
		// The handler is removed before the assert, so later tests don't write into this closure.
		Application.logMessageReceived -= log;
		Assert.Null(thrown);
	}

	[Fact]
	public void CheatTakesEnemiesOutOfTheConfigAndKeepsTheHeroAlive()
	{
		using (TestServer server = new TestServer())
		{
			server.Login();
			TestServer.Run(() => UIManager.Instance.m_SceneLoad);
			// The nonzero baseline shows that the zero below comes from the cheat.
			Assert.NotEqual(0, Config.Instance.enemyMaxCount);
			// Setting aniTypeIndex to 0 zeroes the enemy count and the death-fly chance, and sets
			// the hero's life to 1000.
			Host.Execute("set Cheat.aniTypeIndex 0", TextWriter.Null);
			Assert.Equal(0, Config.Instance.enemyMaxCount);
			Assert.Equal(0f, Config.Instance.probabilityDeathFly);
			Assert.Equal(1000f, GameManager.Instance.m_Hero.Life);
		}
	}

	[Fact]
	public void TheShaderTestScreenSwapsTheSpritesToMobileShaders()
	{
		// The client boots without a server, because the shader screen needs no login.
		StartTests.Boot(false);
		Host.Execute("load MobileShaderTest", TextWriter.Null);
		MobileShaderTest screen = Object.FindObjectOfType<MobileShaderTest>();
		// Half a second of engine time lets the screen set up before its buttons are pressed.
		Engine.Run(0.5f);
		Host.Execute("button ToggleShader", TextWriter.Null);
		// After the toggle, the fist's sprite uses the first shader in the screen's mobile list.
		Assert.Equal(screen.mobile[0], screen.m_fist.GetComponent<SpriteRenderer>().sharedMaterial.shader);
		Assert.Equal(1f, Time.timeScale);
		Host.Execute("button Pause", TextWriter.Null);
		// Pause slows time to 0.001 rather than stopping it at zero.
		Assert.Equal(0.001f, Time.timeScale);
	}
}
