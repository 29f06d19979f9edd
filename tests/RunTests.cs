// The run: a stage entered from the lobby and fought with left/right taps until won or lost, revival,
// pause, The One, survival and a tower floor, each checked on the screen and the server's stored player.
using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class RunTests
{
	// Logs a new player in (or the server's player in again), tutorial done.
	static TestServer Login(TestServer server = null)
	{
		server ??= new TestServer();
		server.Login();
		PlayerInfo p = PlayerInfo.Instance;
		p.m_TutorialState = (int)PlayerInfo.eTutorialStep.END;
		p.m_Tutorial_Brawler = p.m_Tutorial_TheOne = p.m_Tutorial_Angel = p.m_Tutorial_SmashRound = p.m_Tutorial_Suvival = true;
		return server;
	}

	// Logs a new player in and starts a run as the start button does.
	internal static TestServer Start(UIManager.eStoreType type, int map)
	{
		return Start(Login(), type, map);
	}

	static TestServer Start(TestServer server, UIManager.eStoreType type, int map)
	{
		UIManager.Instance.m_StoreType = type;
		UIManager.Instance.m_iMapStart = map;
		UIManager.Instance.UI_GameStart3();
		TestServer.Run(() => GameManager.Instance != null && GameManager.Instance.m_IsGameStart);
		return server;
	}

	static GameManager Game { get { return GameManager.Instance; } }

	// Taps each side that has a foe in reach, until the condition holds.
	internal static void Fight(Func<bool> until)
	{
		TestServer.Run(() =>
		{
			if (Game.GetTagetEnemy(Unit.eDirection.Left) != null)
				Host.Execute("touch left", TextWriter.Null);
			if (Game.GetTagetEnemy(Unit.eDirection.Right) != null)
				Host.Execute("touch right", TextWriter.Null);
			return until();
		});
	}

	// A returning player, stored with Capoeira (money +10%) equipped and 10 exp short of level 2, wins the
	// first stage (10 foes: 100 money, 20 exp): the server stores the raised money, the first clear's 300 and the level-up's reward,
	// and the level-up popup opens.
	[Fact]
	public void StageFoughtWithTapsIsWonAndRewarded()
	{
		using TestServer server = Login();
		server.Player["m_StanceInfos"].Add(JsonMapper.ToObject("{\"id\":2,\"itemIndex\":\"6\",\"level\":1,\"trainValue\":0}"));
		server.Player["m_EquipedStance"] = "6";
		server.Player["m_Exp"] = 110;
		Login(server);
		Start(server, UIManager.eStoreType.Stage, 0);
		int money = (int)server.Player["m_Money"];
		Assert.True(UIGuide.Instance.gameObject.activeInHierarchy);
		Fight(() => Game.m_iComboCount >= 5);
		Assert.Contains("+25", Host.Screen());
		Fight(() => UIManager.Instance.m_UIResult.activeSelf);
		Engine.Step();
		Assert.True(Game.GameWin);
		Assert.Equal(10, Game.TotalKillCount);
		Assert.Contains("VICTORY", Host.Screen());
		TestServer.Run(() => (int)server.Player["m_Money"] > money);
		Assert.Equal(money + 110 + 300 + 500, (int)server.Player["m_Money"]);
		Assert.Equal(2, (int)server.Player["m_Level"]);
		Assert.True(UIManager.Instance.m_Levelup_Popup.activeSelf);
		Host.Execute("click m_Levelup_Popup/Btn_Ok", TextWriter.Null);
		Assert.False(UIManager.Instance.m_Levelup_Popup.activeSelf);
		Assert.Equal(1, server.Player["m_ClearedStages_Nomal"].Count);
		Host.Execute("click Btn_Next", TextWriter.Null);
		TestServer.Run(() => Game.m_IsGameStart);
		Assert.Equal(1, Config.Instance.wave);
		Assert.Equal(15, Game.m_StreamManager.EnemyMax);
	}

	// A bonus round (the fourth hard stage, nunchaku) hands the hero its weapon for the round's fight.
	[Fact]
	public void BonusRoundArmsTheHeroWithItsWeapon()
	{
		using TestServer server = Login();
		GameMode.IsHard = true;
		Start(server, UIManager.eStoreType.Stage, 3);
		Assert.True(BonusManager.IsActive);
		Assert.Equal(Weapon.eWeaponType.Nunchaku, Game.m_Hero.CurWeapon?.WeaponType);
		Fight(() => Game.TotalKillCount >= 3);
		Assert.Equal(Weapon.eWeaponType.Nunchaku, Game.m_Hero.CurWeapon?.WeaponType);
	}

	// The first stage cleared a third time reaches its second grade: a second star and the grade's booster;
	// the stars of all stages reach the gate's 20, which opens on the map.
	[Fact]
	public void StageClearedAThirdTimeEarnsAStarThatOpensTheStarGate()
	{
		using TestServer server = Login();
		server.Player["m_ClearedStages_Nomal"] = JsonMapper.ToObject("[{\"isClear\":1,\"isPerfect\":0,\"bestScore\":0,\"clearCount\":2}"
			+ string.Concat(Enumerable.Repeat(",{\"isClear\":2,\"isPerfect\":0,\"bestScore\":0,\"clearCount\":3}", 9)) + "]");
		UIManager.Instance.m_StoreType = UIManager.eStoreType.Stage;
		UIManager.Instance.m_iMapStart = 0;
		UIManager.Instance.UI_GameStart3();
		TestServer.Run(() => GameManager.Instance != null && Game.m_IsGameStart);
		Fight(() => UIManager.Instance.m_UIResult.activeSelf);
		TestServer.Run(() => PlayerInfo.Instance.m_ClearedStages_Nomal.Count == 10);
		Assert.Equal(2, PlayerInfo.Instance.m_ClearedStages_Nomal[0].isClear);
		Assert.Equal(1, PlayerInfo.Instance.m_BoosterItemInventory.Find(x => x.instantItemID == 1).amount);
		Assert.Equal(20, PlayerInfo.Instance.m_AchievementInfos["Star"]);
		Host.Execute("click Btn_OK", TextWriter.Null);
		UIWorldMap_LockInfo gate = UIWorldMap.Instance.m_UIWorldMap_LockInfo;
		TestServer.Run(() => gate.m_Open_Nomal.activeInHierarchy);
		Host.Execute("click m_Open_Nomal", TextWriter.Null);
		TestServer.Run(() => server.Player.ContainsKey("m_iUnlockStage") && (int)server.Player["m_iUnlockStage"] == 2);
	}

	// Job 21: a won stage's kills count toward the day's kill mission, which the server keeps over a relaunch.
	[Fact]
	public void AStageRunMovesTheKillMissionAndARelaunchKeepsIt()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 0);
		Fight(() => UIManager.Instance.m_UIResult.activeSelf);
		Host.Execute("click Btn_OK", TextWriter.Null);
		Func<bool> killed = () => MissionManager.Instance.m_MissionList.Exists(m => m.m_Info.index == 2 && m.m_Count == 10);
		TestServer.Run(killed);
		server.Login();
		TestServer.Run(killed);
	}

	// A new player's first stage: the tutorial's first two steps each send in a foe, which moves it on as
	// it comes into reach; the third step's guide ends it, and the stream goes on to a won stage.
	[Fact]
	public void NewPlayersFirstStageRunsTheBeginnerTutorialThenIsWon()
	{
		using TestServer server = new TestServer();
		server.Login();
		UIManager.Instance.m_StoreType = UIManager.eStoreType.Stage;
		UIManager.Instance.m_iMapStart = 0;
		UIManager.Instance.UI_GameStart3();
		TutorialUICustom tutorial = TutorialUICustom.Instance;
		TestServer.Run(() => tutorial.m_TutorialStep == TutorialUICustom.eTutorialStep.InGameAttack);
		Assert.Equal(2, Game.m_StreamManager.GetEnemyList().Count);
		Fight(() => tutorial.m_TutorialStep == TutorialUICustom.eTutorialStep.WhoIsTheOne);
		Fight(() => Game.m_StreamManager.GetEnemyList().Count == 0);
		Assert.Equal(0, Game.KillCount);
		Assert.Contains(Locale.Get(GameInfo.m_ItemTable[Config.Instance.startSkill].name), Host.Screen());
		int money = (int)server.Player["m_Money"], cash = (int)server.Player["m_Cash"];
		Host.Execute("click Btn_Next", TextWriter.Null);
		Assert.False(tutorial.m_InGameActive);
		TestServer.Run(() => (int)server.Player["m_TutorialState"] == TutorialManager.TutorialType.BeginnerBattle);
		Assert.Equal(money + Config.Instance.tutorial1GoldReward + Config.Instance.tutorial2GoldReward, (int)server.Player["m_Money"]);
		Assert.Equal(cash + Config.Instance.tutorial2CashReward, (int)server.Player["m_Cash"]);
		Assert.Equal(Config.Instance.startSkill, (string)server.Player["m_MystiqueInfos"][0]["itemIndex"]);
		TestServer.Run(() => ItemManager.m_Mystiques.Values.Any(item => item.m_Info.index == Config.Instance.startSkill));
		Assert.Equal(cash + Config.Instance.tutorial2CashReward, PlayerInfo.Instance.m_Cash);
		Fight(() => UIManager.Instance.m_UIResult.activeSelf);
		Assert.True(Game.GameWin);
	}

	[Fact]
	public void HeroKilledByFoesIsRevivedForCashThenTheRunEnds()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 0);
		int cash = (int)server.Player["m_Cash"];
		TestServer.Run(() => UIManager.PopupRevival.gameObject.activeSelf);
		Assert.True(Game.m_Hero.IsDeath);
		Assert.Contains("Revive for 3 jade?", Host.Screen());
		UIManager.PopupRevival.OnClickOk();
		Assert.False(Game.m_Hero.IsDeath);
		Assert.Equal(cash - 3, (int)PlayerInfo.Instance.m_Cash);
		TestServer.Run(() => UIManager.PopupRevival.gameObject.activeSelf);
		UIManager.PopupRevival.OnClickCancel();
		TestServer.Run(() => UIManager.Instance.m_UIResult.activeSelf);
		Engine.Step();
		Assert.False(Game.GameWin);
		Assert.Contains("DEFEAT", Host.Screen());
		Assert.Equal(cash - 3, (int)server.Player["m_Cash"]);
		Assert.Equal(0, server.Player["m_ClearedStages_Nomal"].Count);
		Host.Execute("click Btn_OK", TextWriter.Null);
		Assert.True(UIManager.Instance.m_Lobby_WorldMap.activeSelf);
	}

	[Fact]
	public void PauseStopsTheRunAndQuitReturnsToTheMap()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 0);
		Engine.Run(3f);
		Host.Execute("key Escape", TextWriter.Null);
		Assert.True(UIManager.Instance.m_InGame_Pause.gameObject.activeSelf);
		float x = Game.m_StreamManager.GetEnemyList()[0].Position.x;
		Engine.Run(2f);
		Assert.Equal(x, Game.m_StreamManager.GetEnemyList()[0].Position.x);
		Host.Execute("key Escape", TextWriter.Null);
		Assert.False(TimeScaleManager.Instance.IsGamePause);
		// Leaving the app pauses the run, which stays still after the return until Continue.
		Host.Execute("leave", TextWriter.Null);
		Assert.True(UIManager.Instance.m_InGame_Pause.gameObject.activeSelf);
		Host.Execute("return", TextWriter.Null);
		Engine.Run(2f);
		Assert.Equal(x, Game.m_StreamManager.GetEnemyList()[0].Position.x);
		Host.Execute("click Btn_Continue", TextWriter.Null);
		Engine.Run(1f);
		Assert.NotEqual(x, Game.m_StreamManager.GetEnemyList()[0].Position.x);
		Host.Execute("key Escape", TextWriter.Null);
		Host.Execute("click Btn_Quit", TextWriter.Null);
		Assert.False(Game.m_IsGameStart);
		Assert.True(UIManager.Instance.m_Lobby_WorldMap.activeSelf);
		// Logged out and in again, the stage's next run brings its foes without an error.
		int exceptions = 0;
		Application.LogCallback count = (message, stack, type) => exceptions += type == LogType.Exception ? 1 : 0;
		Application.logMessageReceived += count;
		TestServer.LogOut();
		Host.Execute("click SplashManager", TextWriter.Null);
		TestServer.Run(() => Application.loadedLevelName == "GameScene01_test1");
		Start(server, UIManager.eStoreType.Stage, 0);
		TestServer.Run(() => Game.m_StreamManager.GetEnemyList().Count >= 4);
		Application.logMessageReceived -= count;
		Assert.Equal(0, exceptions);
	}

	[Fact]
	public void CombosFillTheOneAndAnUpwardFlickStartsIt()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 5);
		Fight(() => BrawlController.IsBrawling);
		Enemy brawler = BrawlController.Instance.Brawler;
		float hits = SpecialAttackManager.Instance.m_fAssaultHitCount + brawler.Life;
		int score = RewardManager.Instance.RewardScore;
		Fight(() => brawler.IsDeath);
		Assert.True(RewardManager.Instance.RewardScore - score >= 500 * hits * Config.Instance.scpecialFreeAttackFactor);
		Fight(() => UIUnitController.Instance.m_AniTheOneGage.fillAmount >= 0.33f && !BrawlController.IsBrawling);
		Host.Execute("drag 200", TextWriter.Null);
		Assert.True(SpecialAttackManager.Instance.IsTheOneActive);
		Assert.True(Game.m_StreamManager.m_bStreamStop);
		int kills = Game.TotalKillCount;
		string side = Game.GetTagetEnemy(Unit.eDirection.Left) != null ? "left" : "right";
		Enemy target = (Enemy)Game.GetTagetEnemy(side == "left" ? Unit.eDirection.Left : Unit.eDirection.Right);
		score = RewardManager.Instance.RewardScore;
		TestServer.Run(() => target.IsDeath || !Host.Execute("touch " + side, TextWriter.Null));
		Assert.Equal(score + (int)(GameInfo.GetScore(target.EnemyType.ToString(), false) * Config.Instance.scpecialTheOneFactor), RewardManager.Instance.RewardScore);
		Assert.NotEqual(Vector2.zero, BackgroundManager.Instance.m_TheOne.GetComponent<UISprite>().atlas.spriteMaterial.GetTextureOffset("_Mask"));
		Fight(() => !SpecialAttackManager.Instance.IsTheOneActive);
		Assert.True(Game.TotalKillCount > kills);
	}

	// Survival from the lobby: its button opens the survival store, whose start opens the friend pick, whose start begins the run.
	static TestServer StartSurvival(TestServer server = null, bool pickFriend = false)
	{
		server = server ?? Login();
		Host.Execute("click Btn_Survival", TextWriter.Null);
		Host.Execute("click m_Lobby_GameStore_StartButton", TextWriter.Null);
		TestServer.Run(() => UnityEngine.Object.FindObjectOfType<UIFriendSelect>() != null && !UIManager.Instance.m_WaitPopup.gameObject.activeSelf);
		if (pickFriend)
		{
			// A tap on the friend's row shows the friend's details, which the back key closes, not the pick.
			Host.Execute("click m_Template(Clone)", TextWriter.Null);
			TestServer.Run(() => UIManager.PopupUserInfo.gameObject.activeSelf);
			Host.Execute("key Escape", TextWriter.Null);
			Host.Execute("click m_ToggleSelect", TextWriter.Null);
		}
		Host.Execute("click Btn_GameStart", TextWriter.Null);
		TestServer.Run(() => GameManager.Instance != null && Game.m_IsGameStart);
		return server;
	}

	[Fact]
	public void SurvivalRunEndsAtDeathAndKeepsItsBestScore()
	{
		using TestServer server = StartSurvival();
		Assert.Equal(1, GameMode.GameModeSet);
		Assert.Equal(Config.Instance.startStamina, (int)server.Player["m_Stamina"]);
		Engine.Run(2f);
		Assert.Equal(Game.m_Hero.fLifeMax - 2f / Config.Instance.hpConsume, Game.m_Hero.Life, 1);
		Fight(() => Game.TotalKillCount >= Game.m_StreamManager.EnemyMax + 10 || UIManager.PopupRevival.gameObject.activeSelf);
		Assert.True(BonusManager.IsActive);
		Engine.Step();
		Assert.Equal((RewardManager.Instance.RewardMoney / 1000).ToString("#,##0"), UIHUD.Instance.m_LabelMoney.text);
		float speed = Game.m_StreamManager.Speed;
		Fight(() => Game.TotalKillCount >= Game.m_StreamManager.EnemyMax + 20);
		Assert.True(Game.m_StreamManager.Speed > speed);
		TestServer.Run(() => UIManager.PopupRevival.gameObject.activeSelf);
		UIManager.PopupRevival.OnClickCancel();
		TestServer.Run(() => UIManager.Instance.m_UIResult.activeSelf);
		TestServer.Run(() => server.Server.Store.Section("scores").ContainsKey(PlayerInfo.Instance.m_PlayerID.ToString()));
		Assert.Equal(RewardManager.Instance.RewardScore, (int)server.Server.Store.Section("scores")[PlayerInfo.Instance.m_PlayerID.ToString()]);
		Assert.Contains(Game.TotalKillCount.ToString(), Host.Screen());
		Host.Execute("click Btn_OK", TextWriter.Null);
		UIRanking ranking = UIManager.Instance.m_Lobby_Ranking.GetComponent<UIRanking>();
		TestServer.Run(() => ranking.m_MyRankInfo.m_Info.m_iScore == RewardManager.Instance.RewardScore);
		Assert.Contains(RewardManager.Instance.RewardScore.ToString("#,##0"), Host.Screen());
		UI_TotalRank total = UIManager.Instance.m_TotalRank;
		Host.Execute("click Button_TotalRank", TextWriter.Null);
		Host.Execute("click Btn_Total", TextWriter.Null);
		Engine.Run(0.2f);
		Assert.Equal(RewardManager.Instance.RewardScore.ToString(), total.totalScoreLabel.text);
		Assert.Equal("1", total.totalRankLabel.text);
		Assert.Equal(GameInfo.m_StanceList.Count, total.rankParent.childCount);
		Host.Execute("click m_TotalRank/Btn_Back", TextWriter.Null);
		Assert.False(total.gameObject.activeSelf);
		Host.Execute("click m_Lobby_GameStore/Btn_Back", TextWriter.Null);
		Host.Execute("click Btn_Start", TextWriter.Null);
		Assert.NotNull(Host.Find("Btn_Stage"));
		// Logged out and in again, the stance's board shows the run's score as the new login read it.
		string best = RewardManager.Instance.RewardScore.ToString();
		TestServer.LogOut();
		Host.Execute("click SplashManager", TextWriter.Null);
		TestServer.Run(() => Application.loadedLevelName == "GameScene01_test1");
		Engine.Run(1f);
		Host.Execute("click Button_TotalRank", TextWriter.Null);
		Assert.Equal(best, UIManager.Instance.m_TotalRank.rankParent.GetChild(GameInfo.m_StanceList.IndexOf(PlayerInfo.Instance.m_EquipedStance)).GetComponent<UI_RankInfo>().m_LabelScore.text);
	}

	// Job 25: a friend picked for a survival run comes in, with the friend's stance and equipped mystique, when the hero falls.
	[Fact]
	public void AFriendPickedForSurvivalTakesOverWhenTheHeroFalls()
	{
		using TestServer server = Login();
		JsonData friend = server.Server.Store.NewPlayer("friend", "pw");
		friend["m_StanceInfos"] = JsonMapper.ToObject("[{\"id\":50,\"itemIndex\":\"2\",\"level\":1,\"trainValue\":0}]");
		friend["m_EquipedStance"] = "2";
		friend["m_MystiqueInfos"] = JsonMapper.ToObject("[{\"id\":51,\"itemIndex\":\"103\",\"level\":1,\"trainValue\":0}]");
		friend["m_EquipedMystiques"] = JsonMapper.ToObject("[51]");
		server.Server.Store.Section("friends")[PlayerInfo.Instance.m_PlayerID.ToString()] = JsonMapper.ToObject("[" + friend["m_PlayerID"] + "]");
		StartSurvival(server, true);
		Assert.Equal(friend["m_PlayerID"].ToString(), PlayerInfo.Instance.m_PlayFriend.m_iUserID.ToString());
		TestServer.Run(() => Game.m_Hero.IsDeath);
		TestServer.Run(() => !Game.m_Hero.IsDeath && Game.m_IsGameStart);
		Assert.False(UIManager.PopupRevival.gameObject.activeSelf);
		Assert.Equal(Character.eStyle.Drunken, Game.m_Hero.AttackStyle);
		Assert.Contains(SkillManager.Instance.m_SkillList, skill => skill.Info.index == "Heal");
		TestServer.Run(() => UIManager.PopupRevival.gameObject.activeSelf);
		Assert.Equal(Character.eStyle.Mantis, Game.m_Hero.AttackStyle);
		Assert.DoesNotContain(SkillManager.Instance.m_SkillList, skill => skill.Info.index == "Heal");
	}

	[Fact]
	public void TowerFloorWonFromTheLobbyIsStoredAndRewarded()
	{
		using TestServer server = Login();
		server.Player["m_TutorialState"] = (int)PlayerInfo.eTutorialStep.END;
		int money = (int)server.Player["m_Money"];
		Host.Execute("click Btn_InfinityTower", TextWriter.Null);
		TestServer.Run(() => Host.Screen().Contains("Floor 0") && Host.Screen().Contains("Floor 1"));
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<cUIScrollListBase>(), row => row.Floor_Logo.spriteName == "");
		Host.Execute("click StartBtn", TextWriter.Null);
		TestServer.Run(() => GameManager.Instance != null && Game.m_IsGameStart);
		Assert.Equal(2, GameMode.GameModeSet);
		// The back key opens the tower's pause, whose continue counts down and resumes.
		Host.Execute("key Escape", TextWriter.Null);
		Assert.Contains("Continue the game?", Host.Screen());
		Host.Execute("click Continue_Button", TextWriter.Null);
		TestServer.Run(() => !TimeScaleManager.Instance.IsGamePause);
		Fight(() => Game.m_InfinityTowerRewardPop.activeSelf);
		Assert.Equal(1, UI_InfinityTower_Lobby.Instance.EndFloor);
		Host.Execute("click Btn_RewardOk", TextWriter.Null);
		TestServer.Run(() => Config.Instance.wave == 1 && Game.m_IsGameStart);
		TestServer.Run(() => UIManager.Instance.m_InfinityResult.activeSelf);
		TestServer.Run(() => (int)server.Player["InfinityUserInfo"]["Floor"] == 1);
		Assert.Equal(money + 1000, (int)server.Player["m_Money"]);
		Assert.Contains("+1000", Host.Screen());
		Host.Execute("click Btn_OK", TextWriter.Null);
		TestServer.Run(() => PlayerInfo.Instance.InfinityUserInfo.TopFloor == 1);
		Engine.Step();
		Assert.True(UIManager.Instance.m_InfinityTowerItemShop.activeInHierarchy);
		Assert.DoesNotContain("Floor 0", Host.Screen());
		// A run quit from the pause ends at once, back in the tower, and stores no floor.
		Host.Execute("click StartBtn", TextWriter.Null);
		TestServer.Run(() => Game.m_IsGameStart);
		Host.Execute("key Escape", TextWriter.Null);
		Host.Execute("click Quit_Button", TextWriter.Null);
		Assert.False(Game.m_IsGameStart);
		TestServer.Run(() => UIManager.Instance.m_InfinityTowerItemShop.activeInHierarchy);
		Assert.Equal(1, (int)server.Player["InfinityUserInfo"]["Floor"]);
	}

	// Tower floor 5's light sword round, a mode numbered past the sound channels, starts with its round's start sound and is won;
	// for a player who had reached floor 4, its reward, an artifact, goes in the bag (not its number in money) as the hero falls on floor 6.
	[Fact]
	public void LightSwordRoundFloorStartsAndIsWon()
	{
		using TestServer server = Login();
		server.Player["InfinityUserInfo"] = JsonMapper.ToObject("{\"Floor\":4,\"StartFloor\":0,\"TopFloor\":4,\"TopUserName\":\"\",\"CompleteTower\":false}");
		Login(server);
		int money = (int)server.Player["m_Money"];
		Host.Execute("click Btn_InfinityTower", TextWriter.Null);
		TestServer.Run(() => Host.Screen().Contains("Floor 4"));
		Host.Execute("click StartBtn", TextWriter.Null);
		TestServer.Run(() => GameManager.Instance != null && Game.m_IsGameStart);
		Assert.Equal(GameMode.eMode.LightSwordRound, GameMode.m_Mode);
		Fight(() => Game.m_InfinityTowerRewardPop.activeSelf);
		Assert.Equal(Game.m_StreamManager.EnemyMax, Game.KillCount);
		Host.Execute("click Btn_RewardOk", TextWriter.Null);
		TestServer.Run(() => UIManager.Instance.m_InfinityResult.activeSelf);
		TestServer.Run(() => (int)server.Player["InfinityUserInfo"]["Floor"] == 5);
		Assert.Equal("202", (string)server.Player["m_ArtifactInfos"][0]["itemIndex"]);
		Assert.Equal(money, (int)server.Player["m_Money"]);
	}

	// Stage 10's boss round brings one boss, which gets up again for each of its lives; the boss bar falls with them.
	// Tower floor 6's raid boss is struck through the colour foe that mans its cannon, whose lives it has; a hero
	// of a third-level stance wins the floor.
	[Fact]
	public void BossBarFallsAsTheBossIsHitUntilTheStageIsWon()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 9);
		UISprite bar = UIHUD.Instance.m_BossLifeBar;
		TestServer.Run(() => bar.fillAmount == 1f);
		Fight(() => bar.fillAmount < 1f);
		Assert.Equal(1f - 1f / BossManager.Instance.Life, bar.fillAmount, 3);
		Assert.Single(Game.m_StreamManager.GetEnemyList());
		Fight(() => UIManager.Instance.m_UIResult.activeSelf);
		Assert.True(Game.GameWin);
		Assert.Equal(1, Game.TotalKillCount);
		server.Player["m_StanceInfos"][0]["level"] = 3;
		Start(Login(server), UIManager.eStoreType.InfinityTower, 5);
		bar = UIHUD.Instance.m_BossLifeBar;
		TestServer.Run(() => bar.fillAmount == 1f);
		Fight(() => bar.fillAmount < 1f);
		Assert.InRange(bar.fillAmount, 0.25f, 0.75f);
		// A cannon ball (the weapon pool's again) is a target only once it comes into reach.
		bool early = false;
		Fight(() => (early |= Game.m_StreamManager.GetEnemyList().Exists(u => u.IsWeapon && u.AleadySelected && !Game.CheckInGuide(u))) || Game.m_InfinityTowerRewardPop.activeSelf);
		Assert.False(early);
		Assert.Equal(0f, bar.fillAmount);
	}

	// A hat foe runs in at twice the stream's speed while it is the next to come, and stops for a second as it comes into reach.
	[Fact]
	public void HatFoeRunsInAndStopsAsItComesIntoReach()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 0);
		Enemy hat = null;
		Fight(() => (hat = (Enemy)Game.m_StreamManager.GetEnemyList().Find(u => u is Enemy e && e.CurHat != null && Game.IsFastApproach(e))) != null);
		float x = hat.Position.x;
		Engine.Step();
		Assert.Equal(2 * Game.m_StreamManager.Speed * Time.deltaTime, Math.Abs(hat.Position.x - x), 3);
		Unit.eDirection other = hat.IsDirectionLeft ? Unit.eDirection.Left : Unit.eDirection.Right;
		TestServer.Run(() =>
		{
			if (Game.GetTagetEnemy(other) != null)
				Host.Execute("touch " + other.ToString().ToLower(), TextWriter.Null);
			return hat.m_bRibbonHold;
		});
		Assert.NotNull(hat.CurHat);
		x = hat.Position.x;
		Engine.Run(0.5f);
		Assert.Equal(x, hat.Position.x);
		Engine.Run(1f);
		Assert.NotEqual(x, hat.Position.x);
	}

	// A foe carrying a ball throws it as it nears: loose, it halves the stream's speed, comes into reach as a target
	// and, struck back, strikes down a foe in its way.
	[Fact]
	public void BallThrownByAFoeIsStruckBackIntoTheStream()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 0);
		StageInfo stage = Config.m_CurInfo;
		stage.throwWeaponRate = stage.ballRate = 100;
		Fight(() => Game.m_StreamManager.GetBall != null);
		stage.throwWeaponRate = stage.ballRate = 0;
		Ball ball = Game.m_StreamManager.GetBall;
		Fight(() => ball.IsActive);
		Engine.Step();
		Assert.Equal(Game.m_StreamManager.TopSpeed / 2f, Game.m_StreamManager.Speed);
		Unit.eDirection side = ball.HeroDistance > 0 ? Unit.eDirection.Left : Unit.eDirection.Right;
		TestServer.Run(() => Game.GetTagetEnemy(side) == ball);
		int kills = Game.KillCount;
		Host.Execute("touch " + side.ToString().ToLower(), TextWriter.Null);
		TestServer.Run(() => Game.m_StreamManager.GetBall == null);
		Assert.Equal(kills + 1, Game.KillCount);
	}

	[Fact]
	public void TapWithNoFoeInReachIsAMissAndWaitsOutTheMissDelay()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 0);
		Host.Execute("touch left", TextWriter.Null);
		Assert.Equal(1, Game.m_Hero.MissCount);
		Assert.True(UIGuide.Instance.m_Miss.activeSelf && UITempGuide.Instance.m_Miss.activeSelf);
		Assert.True(UIUnitController.Instance.m_Effect_Button_Click_Left.activeSelf);
		Assert.False(RewardManager.Instance.Perfect);
		Host.Execute("touch right", TextWriter.Null);
		Assert.Equal(1, Game.m_Hero.MissCount);
		Engine.Run(1f);
		Assert.False(UIGuide.Instance.m_Miss.activeSelf || UITempGuide.Instance.m_Miss.activeSelf);
		Host.Execute("touch right", TextWriter.Null);
		Assert.Equal(2, Game.m_Hero.MissCount);
		TestServer.Run(() => !RewardManager.Instance.NoHit);
		Assert.True(UIGuide.Instance.m_Hit.activeSelf);
		Assert.Equal(Color.red, UITempGuide.Instance.m_Center.color);
	}

	[Fact]
	public void AFoeStruckAgainAfterItsDeathCountsOnce()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 0);
		TestServer.Run(() => Game.GetTagetEnemy(Unit.eDirection.Left) != null);
		Enemy enemy = (Enemy)Game.GetTagetEnemy(Unit.eDirection.Left);
		Host.Execute("touch left", TextWriter.Null);
		Assert.True(enemy.IsDeath);
		enemy.GetHit(Game.m_Hero);
		Assert.Equal(1, Game.KillCount);
		Assert.Equal(100, RewardManager.Instance.RewardScore);
		Assert.NotEqual(1f, UIEffect.Instance.m_Combo_Scale_Obj.transform.localScale.x);
		Host.Execute("touch left", TextWriter.Null);
		Assert.Equal(1, Game.m_Hero.MissCount);
		Assert.Equal(1f, UIEffect.Instance.m_Combo_Scale_Obj.transform.localScale.x);
		Assert.Contains("-50", Host.Screen());
	}

	[Fact]
	public void StrikesToOneSideStartASmashThatATapOnTheTargetLands()
	{
		using TestServer server = Start(UIManager.eStoreType.Survival, 0);
		Fight(() => SpecialAttackManager.Instance.IsSmashActive);
		// The smash zooms the battle camera in.
		TestServer.Run(() => Camera.main.orthographicSize < 2.5f);
		Enemy target = (Enemy)Game.m_Hero.temp_AssaultTaget;
		Assert.False(target.IsDeath);
		Assert.True(Game.m_StreamManager.m_bStreamStop);
		int score = RewardManager.Instance.RewardScore;
		Host.Execute("click Guide_Smash/m_TargetImg1", TextWriter.Null);
		Assert.Contains("BAD", Host.Screen());
		// Its blow shakes the camera off the hero it follows.
		TestServer.Run(() => Camera.main.transform.position.x != Game.m_Hero.Position.x);
		TestServer.Run(() => !SpecialAttackManager.Instance.IsSmashActive);
		Assert.True(target.IsDeath);
		Assert.False(Game.m_StreamManager.m_bStreamStop);
		Assert.Equal(score + GameInfo.GetScore(target.EnemyType.ToString(), true), RewardManager.Instance.RewardScore);
		// A run quit while a smash waits for its tap leaves the stream running again when the smash runs out.
		Fight(() => SpecialAttackManager.Instance.IsSmashActive);
		Host.Execute("key Escape", TextWriter.Null);
		Host.Execute("click Btn_Quit", TextWriter.Null);
		TestServer.Run(() => !SpecialAttackManager.Instance.IsSmashActive);
		Assert.False(Game.m_StreamManager.m_bStreamStop);
		// In the next run, a hero with the Freezing skill uses it at a strike: its frozen effect turns with him and his super begins.
		Start(server, UIManager.eStoreType.Survival, 0);
		SkillManager.Instance.EquipSkill(new Skill(new GameInfo.SkillInfo { action = "Freezing", activeType = "Attack", enchantType = "None" }, 1, "100"));
		Fight(() => SkillManager.Instance.IsSuper);
	}
}
