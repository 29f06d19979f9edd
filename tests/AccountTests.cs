/*
 * Drives the game's account flow end to end against an in-process test server: the splash version
 * check, the maintenance and update notices, Play Games and ID sign-in, joining, logging out and
 * in again, nickname changes, sheets served by the server, offline guest play and queued offline
 * requests. Each test creates a TestServer in a using block and boots the game through OpenLogin
 * or server.Login. It then feeds clicks, inputs and key presses through Host.Execute and waits on
 * conditions with TestServer.Run. Assertions read both the client's PlayerInfo and the server's
 * stored accounts and player data, so each request is checked on both sides.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AccountTests
{
	/// <summary>
	/// Sends one request whose callback keeps the packet it answers with, then runs the game until
	/// that packet has arrived. The success flag is ignored, so callers tell a refusal apart by
	/// reading the packet's ERROR.
	/// </summary>
	static HttpNetwork.Packet Answer(Action<PlayerInfo.OnResult> request)
	{
		HttpNetwork.Packet answer = null;
		request((p, success) => answer = p);
		TestServer.Run(() => answer != null);
		return answer;
	}

	/// <summary>
	/// Boots the game with the same flag the offline tests pass as false, sets whether the Play
	/// Games sign-in fails, lets six seconds of game time pass for the splash, then taps the splash
	/// to move on to login.
	/// </summary>
	static void OpenLogin(TestServer server, bool playGames = true)
	{
		server.Boot(true);
		// The flag is inverted: passing playGames false makes the sign-in fail, which keeps the ID
		// and password panel on screen.
		GooglePlayGames.PlayGamesPlatform.SignInFails = !playGames;
		Engine.Run(6f);
		Host.Execute("click SplashManager", TextWriter.Null);
	}

	[Fact]
	public void VersionCheckAnswersAndTheLoginGoesOn()
	{
		using TestServer server = new TestServer();
		OpenLogin(server);
		// Waits for the login flag first, because the store URL and the single loading entry are
		// only set by then.
		TestServer.Run(() => PlayerInfo.Instance.m_bIsLogined);
		Assert.Equal("market://details?id=game", PlayerInfo.Instance.m_ApplicationOpenURL);
		Assert.Single(GameInfo.m_LoadingData);
	}

	[Fact]
	public void MaintenanceShowsTheNoticeAndNoLogin()
	{
		using TestServer server = new TestServer(maintenance: true);
		OpenLogin(server);
		Engine.Run(1f);
		// The notice includes the remaining maintenance time as the server reports it.
		Assert.Contains("The server is under maintenance. Please come back in 01:00:00.", Host.Screen());
		Assert.False(PlayerInfo.Instance.m_bIsLogined);
		// No account is created while maintenance blocks the login.
		Assert.Equal(0, server.Server.Store.Accounts.Count);

		// A server out of reach shows the network error over the login panel, whose guest plays on the shipped sheets.
		server.Server.Stop();
		OpenLogin(server);
		// The error text is looked up through Locale, so the check does not depend on its wording.
		TestServer.Run(() => Host.Screen().Contains(Locale.Get("~NetworkDisable")));
		Host.Execute("click m_OneBtn/Btn_Ok", TextWriter.Null);
		Host.Execute("click Btn_Guest", TextWriter.Null);
		TestServer.Run(() => Application.loadedLevelName == "GameScene01_test1");
	}

	[Fact]
	public void ANewerVersionShowsTheUpdateNoticeWhichOpensTheStoreAndQuits()
	{
		using TestServer server = new TestServer();
		// A latest version one above the client's own makes the version check report an update.
		server.Server.LatestVersion = ServerManager.version + 1;
		OpenLogin(server);
		Engine.Run(1f);
		Assert.Contains("A new version is out. Please update the game.", Host.Screen());
		Host.Execute("click m_OneBtn/Btn_Ok", TextWriter.Null);
		// The most recently opened URL is the store page, so the one OK button both opens the
		// store and asks to quit.
		Assert.Equal("market://details?id=game", Engine.OpenedUrls[Engine.OpenedUrls.Count - 1]);
		Assert.True(Engine.QuitRequested);
		Assert.Equal(0, server.Server.Store.Accounts.Count);
	}

	[Fact]
	public void GoogleSignInJoinsLogsInAndReachesTheLobby()
	{
		using TestServer server = new TestServer();
		// server.Login takes the Play Games path, so the account is stored under the local
		// player's key, which the next line compares with the client's ID.
		server.Login();
		Assert.Equal("GameScene01_test1", Application.loadedLevelName);
		Assert.Equal((int)server.Server.Store.Accounts["LocalPlayer"]["playerID"], PlayerInfo.Instance.m_PlayerID);
		Assert.Equal("Player", (string)server.Player["m_Nickname"]);
		// A new account starts with 1000 money.
		Assert.Equal(1000, PlayerInfo.Instance.m_Money);

		Host.Execute("click Button_Option", TextWriter.Null);
		Host.Execute("click m_BtnLogout", TextWriter.Null);
		Host.Execute("click m_TwoBtn/Btn_Ok", TextWriter.Null);
		// One engine step lets the scene switch back to the splash take effect.
		Engine.Step();
		Assert.Equal("SplashScene01", Application.loadedLevelName);
		// An ID of -1 marks that no player is logged in.
		Assert.Equal(-1, PlayerInfo.Instance.m_PlayerID);
		Assert.False(Social.localUser.authenticated);
	}

	// On a device without Play Games the login panel stays: an ID joined there is kept across a restart,
	// and after a log out the ID and password log in again.
	[Fact]
	public void WithoutPlayGamesAnIdIsJoinedKeptAcrossARestartAndLoggedInAgain()
	{
		using TestServer server = new TestServer();
		// With the Play Games sign-in failing, the login panel stays up, so its join button can be
		// reached.
		OpenLogin(server, playGames: false);
		Engine.Run(1f);
		Host.Execute("click Btn_Join", TextWriter.Null);
		Host.Execute("input m_JoinID kim", TextWriter.Null);
		Host.Execute("input m_JoinPW pw1", TextWriter.Null);
		Host.Execute("input m_JoinConfirmPW pw1", TextWriter.Null);
		// The ID field shows its text, but each password field shows three asterisks and no
		// visible text contains the password, so the filter yields exactly these three entries.
		Assert.Equal(new[] { "kim", "***", "***" }, Host.Screen().Where(t => t == "kim" || t.Contains("pw1") || t == "***"));
		Host.Execute("click m_PanelJoin/Btn_Ok", TextWriter.Null);
		TestServer.Run(() => Application.loadedLevelName == "GameScene01_test1");
		// The server's store keys accounts by the joined ID.
		int playerID = (int)server.Server.Store.Accounts["kim"]["playerID"];
		Assert.Equal(playerID, PlayerInfo.Instance.m_PlayerID);

		// This second boot logs in without any input, which shows that the joined ID was kept.
		OpenLogin(server, playGames: false);
		TestServer.Run(() => Application.loadedLevelName == "GameScene01_test1");
		Assert.Equal(playerID, PlayerInfo.Instance.m_PlayerID);

		TestServer.LogOut();
		Host.Execute("click SplashManager", TextWriter.Null);
		Engine.Run(1f);
		// A wrong password shows the server's error over the login panel, and the right one then logs in.
		Host.Execute("input m_LabelID kim", TextWriter.Null);
		Host.Execute("input m_LabelPW pw2", TextWriter.Null);
		Host.Execute("click Btn_Login", TextWriter.Null);
		TestServer.Run(() => Host.Screen().Contains("Wrong ID or password."));
		// The login panel stays active beneath the error popup.
		Assert.True(UILogin.Instance.m_PanelLogin.activeSelf);
		Host.Execute("click m_OneBtn/Btn_Ok", TextWriter.Null);
		Host.Execute("input m_LabelPW pw1", TextWriter.Null);
		Host.Execute("click Btn_Login", TextWriter.Null);
		TestServer.Run(() => Application.loadedLevelName == "GameScene01_test1");
		Assert.Equal(playerID, PlayerInfo.Instance.m_PlayerID);
		// Two logins and one failed attempt left a single account.
		Assert.Single(server.Server.Store.Accounts);

		// With IsDRARINIX the login starts at once, with no ID after a log out: its failure too shows the login panel.
		TestServer.LogOut();
		GameInfo.IsDRARINIX = true;
		Host.Execute("click SplashManager", TextWriter.Null);
		TestServer.Run(() => Host.Screen().Contains("Wrong ID or password."));
		Assert.True(UILogin.Instance.m_PanelLogin.activeSelf);
		// The loading icon is hidden again once the failure is shown.
		Assert.False(UILogin.Instance.m_LoadingIcon.activeSelf);
	}

	[Fact]
	public void DuplicateJoinAndWrongPasswordAreRefused()
	{
		using TestServer server = new TestServer();
		server.Login();
		// Joining with an ID that exists is refused with ID_DUPLICATION, and a wrong password is
		// refused with LOGIN_FAIL. The account count stays at 1, so neither refusal stored
		// anything.
		Assert.Equal((int)CustomNetwork.NetworkError.ID_DUPLICATION, Answer(cb => PlayerInfo.Instance.Join("LocalPlayer", "x", cb)).ERROR);
		Assert.Equal((int)CustomNetwork.NetworkError.LOGIN_FAIL, Answer(cb => PlayerInfo.Instance.Login("LocalPlayer", "x", cb)).ERROR);
		Assert.Equal(1, server.Server.Store.Accounts.Count);
	}

	[Fact]
	public void NicknameChangeIsStoredOnTheServer()
	{
		using TestServer server = new TestServer();
		server.Login();
		Host.Execute("click m_NickName", TextWriter.Null);
		Host.Execute("input m_Nick Kim", TextWriter.Null);
		Host.Execute("click Panel_NickName/Btn_Ok", TextWriter.Null);
		// Waits for the server's stored nickname, then one step lets the lobby's label redraw.
		TestServer.Run(() => (string)server.Player["m_Nickname"] == "Kim");
		Engine.Step();
		Assert.Contains("Kim", Host.Screen());
	}

	[Fact]
	public void OnlineTheSheetsComeFromTheServer()
	{
		// Copies the shipped data into a fresh temporary folder, so sheets can be edited without
		// touching the originals.
		string data = Directory.CreateTempSubdirectory().FullName;
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Data")))
			File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
		// Replaces the config sheet's 300 with 240, so a stamina rate of 240 proves the server's
		// copy was loaded; the offline test expects the shipped 300.
		File.WriteAllText(Path.Combine(data, "Config.csv"), File.ReadAllText(Path.Combine(data, "Config.csv")).Replace(",300,", ",240,"));
		// The first stance's first step needs 50 points: the new stance, below every step, shows the last one's gauge.
		File.WriteAllText(Path.Combine(data, "EnchantStanceUpgradeInfo.csv"), File.ReadAllText(Path.Combine(data, "EnchantStanceUpgradeInfo.csv")).Replace("\n1,0,0,0,0,0,", "\n1,0,0,0,0,50,"));
		using TestServer server = new TestServer(dataDir: data);
		server.Login();
		Assert.True(Config.IsLoaded && GameInfo.IsLoaded);
		Assert.Equal(240f, Config.Instance.staminaPerSec);
		Assert.Contains("Tip: tap the side an enemy comes from.", Host.Screen());
		Assert.Equal(50, GameInfo.m_dicEnchantStanceUpgradeinfoTable[1][0].cumulativePoint);
		Assert.EndsWith("%", Host.Find("16_Label_ExpDigit").GetComponent<UILabel>().text);
	}

	[Fact]
	public void OfflineAGuestPlaysASurvivalRunOnTheShippedSheetsThenIsBackAtTheTitle()
	{
		using TestServer server = new TestServer();
		// Booting with false leaves the server out of the login, so the guest plays on the shipped
		// sheets.
		server.Boot(false);
		Engine.Run(6f);
		Host.Execute("click SplashManager", TextWriter.Null);
		Host.Execute("click Btn_Guest", TextWriter.Null);
		TestServer.Run(() => Application.loadedLevelName == "GameScene01_test1");
		Assert.True(Config.IsLoaded && GameInfo.IsLoaded);
		Assert.Equal(300f, Config.Instance.staminaPerSec);
		// Guest play creates no account on the server.
		Assert.Equal(0, server.Server.Store.Accounts.Count);
		TestServer.Run(() => GameManager.Instance != null && GameManager.Instance.m_IsGameStart);
		Assert.Equal(1, GameMode.GameModeSet);
		TestServer.Run(() => UIManager.Instance.m_UIResult.activeSelf);
		// Closing the result takes the guest back to the splash scene.
		Host.Execute("click Btn_OK", TextWriter.Null);
		TestServer.Run(() => Application.loadedLevelName == "SplashScene01");
	}

	[Fact]
	public void ARequestMadeOfflineReachesTheServerAfterTheNextLogin()
	{
		using TestServer server = new TestServer();
		server.Boot(false);
		Engine.Run(6f);
		Host.Execute("click SplashManager", TextWriter.Null);
		// Calls the guest login method directly instead of clicking its button.
		Host.Execute("call UILogin.GuestLogin", TextWriter.Null);
		TestServer.Run(() => Application.loadedLevelName == "GameScene01_test1");
		Engine.Run(1f);
		Host.Execute("click m_NickName", TextWriter.Null);
		Host.Execute("input m_Nick Kim", TextWriter.Null);
		Host.Execute("click Panel_NickName/Btn_Ok", TextWriter.Null);
		// The nickname change made offline is held as one queued packet.
		Assert.Single(PlayerInfo.Instance.m_OfflinePackets);

		server.Login();
		// After the login the queue empties, and the server then holds the new nickname.
		TestServer.Run(() => PlayerInfo.Instance.m_OfflinePackets.Count == 0);
		TestServer.Run(() => (string)server.Player["m_Nickname"] == "Kim");
	}
}
