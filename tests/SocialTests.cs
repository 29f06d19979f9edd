// Jobs 7 and 20-25: notices and daily events, mail, missions, achievements, attendance, ranking and
// friends, each from a player logged in to the server stand-in, and the rules that a reward comes once.
using System;
using System.IO;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
using Xunit;

public class SocialTests
{
	/// <summary>
	/// Reads the money that the server stores for the logged-in player, not the client's PlayerInfo
	/// copy, so an assert on it shows what the server granted. The cast expects the stored value to
	/// be an int.
	/// </summary>
	static int Money(TestServer server)
	{
		return (int)server.Player["m_Money"];
	}

	// Waits for the answer of the request a call made.
	static void Answered(Func<bool> condition)
	{
		// Hands off to TestServer.Run. That method steps frames, with short real sleeps, at most
		// 1800 times and then asserts the condition, so a reply that never comes fails the test
		// instead of hanging it.
		TestServer.Run(condition);
	}

	/// <summary>
	/// Puts an extra account straight into the server's store with a fixed password, without any
	/// client login. Tests use it for players who only exist server-side; the nickname set here is
	/// what the lobby lists later show.
	/// </summary>
	static JsonData NewPlayer(TestServer server, string id, string nickname)
	{
		JsonData player = server.Server.Store.NewPlayer(id, "pw");
		player["m_Nickname"] = nickname;
		return player;
	}

	static JsonData Mail(TestServer server, JsonData player)
	{
		JsonData mail = server.Server.Store.Section("mail");
		// The mail section is keyed by the player ID as a string. A player with no entry yet reads
		// as an empty JSON array, so Count gives 0 rather than failing on a missing key.
		return mail.ContainsKey(player["m_PlayerID"].ToString()) ? mail[player["m_PlayerID"].ToString()] : JsonMapper.ToObject("[]");
	}

	/// <summary>
	/// The lobby's popups open one after another: the text notice, then attendance, then the image
	/// notice, the special popup and last the daily event popup. Each step closes one popup and
	/// checks that the next one is open.
	/// </summary>
	[Fact]
	public void NoticeThenAttendanceThenDailyEventShowInTheLobby()
	{
		using TestServer server = new TestServer();
		// The notice is seeded before Login so that the text and link the lobby fetches come from
		// this store.
		server.Server.Store.Section("notice")["text"] = "Double gold this weekend";
		server.Server.Store.Section("notice")["url"] = "http://gameapi.example/notice";
		server.Login();
		UIManager ui = UIManager.Instance;
		PlayerInfo.Instance.m_TutorialState = 4;

		Host.Execute("call UIManager.SetNoticePopup", TextWriter.Null);
		Assert.Contains("Double gold this weekend", Host.Screen());

		Host.Execute("key Escape", TextWriter.Null);
		Assert.DoesNotContain("Double gold this weekend", Host.Screen());
		Assert.True(ui.m_AttendCheck.gameObject.activeSelf);

		Host.Execute("click m_AttendCheck/Btn_Back", TextWriter.Null);
		Assert.False(ui.m_AttendCheck.gameObject.activeSelf);
		Assert.Equal("Double gold this weekend", ui.m_UIImageNotice.GetComponent<UI_NoticeInfo>().m_Notice_Text.text);
		Host.Execute("click m_UIImageNotice/Btn_View", TextWriter.Null);
		// The View button is checked through the URLs the engine was asked to open, not through
		// any browser.
		Assert.Contains("http://gameapi.example/notice", Engine.OpenedUrls);

		Host.Execute("click m_UIImageNotice/Btn_Back", TextWriter.Null);
		Assert.True(ui.m_SpecialPopup.activeSelf);
		Host.Execute("click m_SpecialPopup/Btn_Back", TextWriter.Null);
		// The daily event popup is only open after one more frame, so it is asserted after
		// Engine.Step and not right after the back click.
		Engine.Step();
		Assert.True(ui.m_DailyEventPopup.activeSelf);
		// Assert.Single checks that exactly one UI_Event is shown and returns it. Its dayType must
		// be one that the manager reports as active.
		UI_Event daily = Assert.Single(ui.m_DailyEventPopup.GetComponentsInChildren<UI_Event>());
		Assert.True(DaliyEventManager.Instance.IsDaliyEventActive(daily.dayType));
		Assert.NotEmpty(daily.text.text);
	}

	[Fact]
	public void MailListsTheAttendancePresentAndReceivingItAddsItsMoney()
	{
		using TestServer server = new TestServer();
		server.Login();
		int before = Money(server);
		UI_Mail mail = UIManager.Instance.m_UIPresent.GetComponent<UI_Mail>();

		Host.Execute("click Button_Mail", TextWriter.Null);
		// The mail title ends in the count, so "(1)" means the list reply has arrived with one
		// mail. The extra Step lets the rows be built before one is read; the row shows 1000, the
		// attendance present.
		Answered(() => mail.m_MessageTitleLable.text.EndsWith("(1)"));
		Engine.Step();
		UI_MessageInfo message = mail.m_MessageItem_Panel.GetComponentInChildren<UI_MessageInfo>();
		Assert.Equal("1000", message.m_Message_IconAmount.text);

		Host.Execute("click m_MessageGetReward", TextWriter.Null);
		// Waits for the server's money, then checks that the server mailbox is empty and the
		// client copy agrees. So receiving the mail both removes it and pays it once.
		Answered(() => Money(server) == before + 1000);
		Assert.Equal(0, Mail(server, server.Player).Count);
		Assert.Equal(before + 1000, PlayerInfo.Instance.m_Money);
	}

	[Fact]
	public void AttendanceStampsTheDayOnceAndSendsItsRewardAsMail()
	{
		using TestServer server = new TestServer();
		server.Login();
		PlayerInfo.Instance.m_TutorialState = 4;

		// The first attendance check of the day stamps day one: the count becomes 1, slot 0 shows
		// 1000, and one mail is sent.
		UIManager.Instance.SetAttendCheck();
		Assert.True(UIManager.Instance.m_AttendCheck.gameObject.activeSelf);
		Assert.Equal(1, PlayerInfo.Instance.m_AttendCount);
		Assert.Equal("1000", UIManager.Instance.m_AttendCheck.m_Slots[0].m_LabelValue.text);
		Assert.Equal(1, Mail(server, server.Player).Count);

		bool done = false;
		// Logs in again as the same player through PlayerInfo.Login. The callback's success flag
		// ends the wait. After this, m_Attend and CheckAttend are false and the mail count is
		// still 1, so the same day gives no second stamp and no second reward.
		PlayerInfo.Instance.Login(PlayerInfo.Instance.m_LoginID, PlayerInfo.Instance.m_LoginPW, (p, success) => done = success);
		Answered(() => done);
		Assert.False(PlayerInfo.Instance.m_Attend);
		Assert.False(UIManager.Instance.CheckAttend());
		Assert.Equal(1, Mail(server, server.Player).Count);
	}

	[Fact]
	public void AFinishedDailyMissionGivesItsRewardOnce()
	{
		using TestServer server = new TestServer();
		server.Login();
		Answered(() => MissionManager.Instance.m_MissionList.Count > 0);
		// Three Clear reports are sent. After them, the mission with index 70 is still not done,
		// while the notice shows the text of entry 1 of the daily mission table.
		for (int i = 0; i < 3; i++)
			MissionManager.Instance.CheckOutGameMission(MissionManager.eMissionType2.Clear, null);
		Assert.False(MissionManager.Instance.m_MissionList.Find(m => m.m_Info.index == 70).m_bSuccess);
		Assert.Equal(GameInfo.m_DailyMissionTable[1].localizedDesc, UI_Mission_Notice.Instance.m_Text.text);
		int before = Money(server);
		UI_Mission missions = UIManager.Instance.m_Mission;

		Host.Execute("click Button_Mission", TextWriter.Null);
		Engine.Step();
		Assert.True(missions.m_Grid.GetComponentInChildren<UI_MissionInfo>().m_bSuccess);
		Host.Execute("click m_MissionButtion_Icon", TextWriter.Null);
		// When the DaliyMissionRewardUp event is active, the reward is scaled by GetFactor,
		// otherwise by 1. For example, a factor of 1.5 turns 1000 into 1500; the int cast
		// truncates, so 1.25 on 1000 gives 1250.
		float factor = DaliyEventManager.Instance.IsDaliyEventActive(DaliyEventManager.eDaliyEventType.DaliyMissionRewardUp) ? DaliyEventManager.Instance.GetFactor() : 1f;
		Answered(() => Money(server) == before + (int)(1000 * factor));
		Assert.DoesNotContain(MissionManager.Instance.m_MissionList, m => m.m_missionID == 1);
		// The back key closes the reward's notice, not the missions beneath it.
		Assert.Contains("Mission reward received!", Host.Screen());
		Host.Execute("key Escape", TextWriter.Null);
		Assert.False(UIManager.Instance.m_Complete.activeSelf);
		Assert.True(missions.gameObject.activeSelf);
		// The check-in mission, done at login, gives its exp (an ExpPoint reward).
		Engine.Step();
		Host.Execute("click m_MissionButtion_Icon", TextWriter.Null);
		Answered(() => (int)server.Player["m_Exp"] == (int)(100 * factor));

		bool? again = null;
		// Mission 1 is put back into the client's list and claimed again. The server answers
		// failure and the money stays as it was, so the once-only rule is kept by the server and
		// not only by the client removing the mission.
		MissionManager.Instance.m_MissionList.Add(new MissionManager.Mission(1, 1, 3));
		PlayerInfo.Instance.Mission(1, 1f, (p, success) => again = success);
		Answered(() => again != null);
		Assert.False(again);
		Assert.Equal(before + (int)(1000 * factor), Money(server));
	}

	[Fact]
	public void AnAchievementIsReportedToPlayGamesAndItsRewardGivenOnce()
	{
		using TestServer server = new TestServer();
		server.Login();
		int cash = (int)server.Player["m_Cash"];

		// Adding 100 kill steps reports progress under "ach_kill_100" to Play Games and stores 100
		// under "Kill" in the server's achievement infos.
		AchieveManager.AddAchievementStep(AchieveManager.eType.Kill, 100);
		Answered(() => GooglePlayGames.PlayGamesPlatform.Instance.m_Progress.ContainsKey("ach_kill_100"));
		Assert.Equal(100, (int)server.Player["m_AchievementInfos"]["Kill"]);

		Host.Execute("click Button_Mission", TextWriter.Null);
		Engine.Step();
		Host.Execute("click m_ToggleAchieve", TextWriter.Null);
		Host.Execute("click m_MissionButtion_Icon", TextWriter.Null);
		Answered(() => (int)server.Player["m_Cash"] == cash + 10);

		bool? again = null;
		// Claiming achievement 5 a second time fails and the cash stays at plus 10. The Login
		// below shows that index 5 comes back marked done from the server.
		PlayerInfo.Instance.AchievementReward(5, (p, success) => again = success);
		Answered(() => again != null);
		Assert.False(again);
		Assert.Equal(cash + 10, (int)server.Player["m_Cash"]);

		server.Login();
		Assert.True(Array.Find(GameInfo.m_AchievementTable, a => a.index == 5).bIsDone);
		// The lobby's Google group (not the iOS one) opens Play Games' screens, from which a return still signed in stays in
		// the lobby and one signed out goes back to the splash.
		UI_OPMainLobby_Character lobby = UI_OPMainLobby_Character.Instance;
		Assert.True(lobby.m_BtnGoogle.activeSelf);
		Assert.False(lobby.m_BtniOS.activeSelf);
		// Engine.Log is swapped for a StringWriter to catch the Play Games screen messages. It is
		// set back to Console.Out before the asserts.
		StringWriter log = new StringWriter();
		Engine.Log = log;
		Host.Execute("click Btn_Leaderboards", TextWriter.Null);
		// A plain return after the leaderboards keeps the lobby. A signed-out return after the
		// achievements goes to the splash and resets the player ID to -1.
		Host.Execute("return", TextWriter.Null);
		Engine.Run(2f);
		Assert.Equal("GameScene01_test1", Application.loadedLevelName);
		Host.Execute("click Btn_Achievements", TextWriter.Null);
		Host.Execute("return signed-out", TextWriter.Null);
		Engine.Run(1f);
		Engine.Log = Console.Out;
		Assert.Contains("Play Games: leaderboards screen", log.ToString());
		Assert.Contains("Play Games: achievements screen", log.ToString());
		Assert.Equal("SplashScene01", Application.loadedLevelName);
		Assert.Equal(-1, PlayerInfo.Instance.m_PlayerID);
	}

	[Fact]
	public void TheRankingListsTheLeagueByStoredScore()
	{
		using TestServer server = new TestServer();
		JsonData rival = NewPlayer(server, "rival", "Rival");
		// An online guest's ranking: the league a new player starts in, no one listed.
		server.Boot(true);
		Engine.Run(6f);
		Host.Execute("click SplashManager", TextWriter.Null);
		Host.Execute("call UILogin.GuestLogin", TextWriter.Null);
		TestServer.Run(() => Application.loadedLevelName == "GameScene01_test1");
		UIManager.Instance.m_Lobby_Ranking.GetComponent<UIRanking>().ShowRank();
		Answered(() => PlayerInfo.Instance.m_LeagueGrade == 5);
		Assert.Empty(PlayerInfo.Instance.m_RankingList);
		// The guest has no rank: the reward table marks the league and no reward.
		Host.Execute("click Btn_League", TextWriter.Null);
		Assert.Contains(Locale.Get("LeagueRankInfo"), Host.Screen());
		Host.Execute("click rankPanel/Btn_Back", TextWriter.Null);

		server.Login();
		// Scores are keyed by the player ID as a string. 12000 against 9000 gives the list order
		// [12000, 9000] and rank 1 for the player, and the screen shows the score with a thousands
		// separator.
		JsonData scores = server.Server.Store.Section("scores");
		scores[rival["m_PlayerID"].ToString()] = 9000;
		scores[PlayerInfo.Instance.m_PlayerID.ToString()] = 12000;
		UIRanking ranking = UIManager.Instance.m_Lobby_Ranking.GetComponent<UIRanking>();
		Answered(() => ItemManager.m_Stances.Count > 0);

		ranking.ShowRank();
		Answered(() => PlayerInfo.Instance.m_RankingList.Count == 2);
		Assert.Equal(new[] { 12000, 9000 }, PlayerInfo.Instance.m_RankingList.Select(u => u.m_iScore));
		Assert.Equal("Rival", PlayerInfo.Instance.m_RankingList[1].m_NickName);
		Assert.Equal(1, PlayerInfo.Instance.m_LeagueRank);
		Assert.Contains("12,000", Host.Screen());
		Assert.Contains(Locale.Get("Bronze") + " " + Locale.Get("~League"), Host.Screen());
		Host.Execute("click Btn_League", TextWriter.Null);
		// The league reward panel has one grid row for each entry of m_RankInfoTable.
		Assert.Equal(GameInfo.m_RankInfoTable.Length, ranking.rankPanel.GetComponent<UIRankReward>().m_Grid.transform.childCount);
		Assert.Contains(Locale.Get("Legend"), Host.Screen());
		Host.Execute("click rankPanel/Btn_Back", TextWriter.Null);

		// The week is over: the next list closes the league, pays the first place's reward and moves both up.
		int money = Money(server);
		// A start seven days back counts as a finished week at the next ShowRank. The first place
		// gets 10000 money, and both players go from grade 5 to 4: Bronze to Silver, so a lower
		// number is a higher league.
		server.Server.Store.Section("league")["start"] = DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd");
		ranking.ShowRank();
		Answered(() => ranking.m_Reward.gameObject.activeSelf);
		Assert.Contains(Locale.Get("~rankOrder", "1"), ranking.m_Reward.m_LabelOrder.text);
		Assert.Equal(money + 10000, Money(server));
		Assert.Equal(money + 10000, PlayerInfo.Instance.m_Money);
		Assert.Equal(4, PlayerInfo.Instance.m_LeagueGrade);
		Assert.Equal(4, (int)rival["m_LeagueGrade"]);
		Host.Execute("click m_Reward/Btn_Back", TextWriter.Null);
		Assert.False(ranking.m_Reward.gameObject.activeSelf);
		Assert.Contains(Locale.Get("~LeagueUp"), Host.Screen());
		Assert.Contains(Locale.Get("Silver") + " " + Locale.Get("~League"), Host.Screen());
		ranking.ShowRank();
		// After the close, every listed score is 0 and the money is unchanged, so a further list
		// neither pays again nor closes again.
		Answered(() => PlayerInfo.Instance.m_RankingList.All(u => u.m_iScore == 0));
		Assert.Equal(money + 10000, Money(server));

		// Two more leagues close at the rival's list before the player looks: the first's result and reward wait.
		int cash = (int)server.Player["m_Cash"];
		// The player's score is set back to 12000 so that the first of the two closes ranks them.
		server.Server.Store.Section("scores")[PlayerInfo.Instance.m_PlayerID.ToString()] = 12000;
		for (int i = 0; i < 2; i++)
		{
			server.Server.Store.Section("league")["start"] = DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd");
			// Each pass sends the list request as the rival, which closes one league. isDone is
			// asserted at once, so the request has finished by the time the constructor returns.
			// Afterwards the player sees the Silver result, and the cash goes up by 20.
			Assert.True(new WWW("http://" + server.Address + "/RankingList", Encoding.UTF8.GetBytes("{\"playerID\":" + rival["m_PlayerID"] + "}")).isDone);
		}
		ranking.ShowRank();
		Answered(() => ranking.m_Reward.gameObject.activeSelf);
		Assert.Contains(Locale.Get("Silver"), ranking.m_Reward.m_LabelOrder.text);
		Assert.Equal(cash + 20, (int)server.Player["m_Cash"]);

		// With the server gone, the list's failure shows the network error in place of the loading panel.
		server.Server.Stop();
		ranking.ShowRank();
		Answered(() => Host.Screen().Contains(Locale.Get("~NetworkDisable")));
		Assert.False(ranking.m_LoagingPanel.activeSelf);
	}

	// A league's close moves a player with no score of the week down: no reward, the class change at once.
	[Fact]
	public void APlayerWithNoScoreMovesDownWhenTheLeagueCloses()
	{
		using TestServer server = new TestServer();
		server.Login();
		// Grade 3 with no entry in scores: when the week closes, the player moves to 4, one step
		// down. ClassDown shows, while Reward and ClassUp stay closed.
		server.Player["m_LeagueGrade"] = 3;
		server.Server.Store.Section("league")["start"] = DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd");
		UIRanking ranking = UIManager.Instance.m_Lobby_Ranking.GetComponent<UIRanking>();
		Answered(() => ItemManager.m_Stances.Count > 0);
		int money = Money(server);

		ranking.ShowRank();
		Answered(() => ranking.m_ClassDown.gameObject.activeSelf);
		Assert.Equal(4, PlayerInfo.Instance.m_LeagueGrade);
		Assert.False(ranking.m_Reward.gameObject.activeSelf);
		Assert.False(ranking.m_ClassUp.gameObject.activeSelf);
		Assert.Contains(Locale.Get("~LeagueDown"), Host.Screen());
		Assert.Equal(money, Money(server));
	}

	[Fact]
	public void AFriendRequestIsAcceptedOnBothSidesAndAGiftLandsInTheFriendsMail()
	{
		using TestServer server = new TestServer();
		JsonData asker = NewPlayer(server, "asker", "Asker"), stranger = NewPlayer(server, "stranger", "Stranger");
		server.Login();
		string me = PlayerInfo.Instance.m_PlayerID.ToString(), askerID = asker["m_PlayerID"].ToString();
		// A pending request from the asker is planted as a JSON array of IDs under this player's
		// ID.
		server.Server.Store.Section("friendRequests")[me] = JsonMapper.ToObject("[" + askerID + "]");

		Host.Execute("click Button_Friend", TextWriter.Null);
		Answered(() => PlayerInfo.Instance.m_FriendRequestInfos.Count == 1);
		Host.Execute("click m_ToggleWait", TextWriter.Null);
		Host.Execute("click m_BtnRequestAdmit", TextWriter.Null);
		// Accepting writes both sides: friends[me][0] is the asker and friends[asker][0] is this
		// player.
		Answered(() => server.Server.Store.Section("friends").ContainsKey(askerID));
		Assert.Equal(askerID, server.Server.Store.Section("friends")[me][0].ToString());
		Assert.Equal(me, server.Server.Store.Section("friends")[askerID][0].ToString());

		Host.Execute("click m_ToggleFriend", TextWriter.Null);
		Host.Execute("click m_BtnGift", TextWriter.Null);
		// The gift arrives as a mail in the asker's box, carrying the sender's nickname. A second
		// FriendGift to the same friend fails, and the mailbox still holds one mail.
		Answered(() => Mail(server, asker).Count == 1);
		Assert.Equal(PlayerInfo.Instance.m_Nickname, (string)Mail(server, asker)[0]["nickname"]);
		bool? again = null;
		PlayerInfo.Instance.FriendGift(int.Parse(askerID), (p, success) => again = success);
		Answered(() => again != null);
		Assert.False(again);
		Assert.Equal(1, Mail(server, asker).Count);
		// A tap on the friend's row shows the friend's details; the back key closes them, not the friends.
		Host.Execute("click m_Template(Clone)", TextWriter.Null);
		Answered(() => UIManager.PopupUserInfo.gameObject.activeSelf);
		Assert.Equal("Asker", UIManager.PopupUserInfo.m_LableName.text);
		Host.Execute("key Escape", TextWriter.Null);
		Assert.False(UIManager.PopupUserInfo.gameObject.activeSelf);
		Assert.True(UIManager.Instance.m_Lobby_Friend.activeSelf);

		Host.Execute("click m_ToggleFind", TextWriter.Null);
		// The find list returns one player, the stranger. Sending a request adds a friendRequests
		// entry under the stranger's ID.
		Answered(() => PlayerInfo.Instance.m_FriendFindInfos.Count == 1);
		Assert.Contains("Stranger", Host.Screen());
		Host.Execute("click m_BtnRequest", TextWriter.Null);
		Answered(() => server.Server.Store.Section("friendRequests").ContainsKey(stranger["m_PlayerID"].ToString()));
	}
}
