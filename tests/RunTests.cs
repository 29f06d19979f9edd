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
	// Logs a new player in, tutorial done.
	static TestServer Login()
	{
		TestServer server = new TestServer();
		server.Login();
		PlayerInfo p = PlayerInfo.Instance;
		p.m_TutorialState = (int)PlayerInfo.eTutorialStep.END;
		p.m_Tutorial_Brawler = p.m_Tutorial_TheOne = p.m_Tutorial_Angel = p.m_Tutorial_SmashRound = p.m_Tutorial_Suvival = true;
		return server;
	}

	// Logs a new player in and starts a run as the start button does.
	static TestServer Start(UIManager.eStoreType type, int map)
	{
		TestServer server = Login();
		UIManager.Instance.m_StoreType = type;
		UIManager.Instance.m_iMapStart = map;
		UIManager.Instance.UI_GameStart3();
		TestServer.Run(() => GameManager.Instance != null && GameManager.Instance.m_IsGameStart);
		return server;
	}

	static GameManager Game { get { return GameManager.Instance; } }

	// Taps each side that has a foe in reach, until the condition holds.
	static void Fight(Func<bool> until)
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

	[Fact]
	public void StageFoughtWithTapsIsWonAndRewarded()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 0);
		int money = (int)server.Player["m_Money"];
		Fight(() => UIManager.Instance.m_UIResult.activeSelf);
		Engine.Step();
		Assert.True(Game.GameWin);
		Assert.Equal(10, Game.TotalKillCount);
		Assert.Contains("VICTORY", Host.Screen());
		TestServer.Run(() => (int)server.Player["m_Money"] > money);
		Assert.Equal(money + RewardManager.Instance.RewardMoney / 1000 + Config.m_Stages[0].gradeRewardValue1, (int)server.Player["m_Money"]);
		Assert.Equal(1, server.Player["m_ClearedStages_Nomal"].Count);
		Host.Execute("click Btn_Next", TextWriter.Null);
		TestServer.Run(() => Game.m_IsGameStart);
		Assert.Equal(1, Config.Instance.wave);
		Assert.Equal(15, Game.m_StreamManager.EnemyMax);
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
		Host.Execute("click Btn_Next", TextWriter.Null);
		Assert.False(tutorial.m_InGameActive);
		TestServer.Run(() => (int)server.Player["m_TutorialState"] == TutorialManager.TutorialType.BeginnerBattle);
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
		Host.Execute("call UIManager.Pause_Game", TextWriter.Null);
		float x = Game.m_StreamManager.GetEnemyList()[0].Position.x;
		Engine.Run(2f);
		Assert.Equal(x, Game.m_StreamManager.GetEnemyList()[0].Position.x);
		Host.Execute("click Btn_Continue", TextWriter.Null);
		Engine.Run(1f);
		Assert.NotEqual(x, Game.m_StreamManager.GetEnemyList()[0].Position.x);
		Host.Execute("call UIManager.Pause_Game", TextWriter.Null);
		Host.Execute("call UIManager.Quit_Game", TextWriter.Null);
		Assert.False(Game.m_IsGameStart);
		Assert.True(UIManager.Instance.m_Lobby_WorldMap.activeSelf);
	}

	[Fact]
	public void CombosFillTheOneAndAnUpwardFlickStartsIt()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 5);
		Fight(() => UIUnitController.Instance.m_AniTheOneGage.fillAmount >= 0.33f && !BrawlController.IsBrawling);
		Host.Execute("drag 200", TextWriter.Null);
		Assert.True(SpecialAttackManager.Instance.IsTheOneActive);
		Assert.True(Game.m_StreamManager.m_bStreamStop);
		int kills = Game.TotalKillCount;
		Fight(() => !SpecialAttackManager.Instance.IsTheOneActive);
		Assert.True(Game.TotalKillCount > kills);
	}

	[Fact]
	public void SurvivalRunEndsAtDeathAndKeepsItsBestScore()
	{
		using TestServer server = Start(UIManager.eStoreType.Survival, 0);
		Assert.Equal(1, GameMode.GameModeSet);
		Assert.Equal(Config.Instance.startStamina, (int)server.Player["m_Stamina"]);
		Fight(() => Game.TotalKillCount >= 12);
		TestServer.Run(() => UIManager.PopupRevival.gameObject.activeSelf);
		UIManager.PopupRevival.OnClickCancel();
		TestServer.Run(() => UIManager.Instance.m_UIResult.activeSelf);
		TestServer.Run(() => server.Server.Store.Section("scores").ContainsKey(PlayerInfo.Instance.m_PlayerID.ToString()));
		Assert.Equal(RewardManager.Instance.RewardScore, (int)server.Server.Store.Section("scores")[PlayerInfo.Instance.m_PlayerID.ToString()]);
		Assert.Contains(Game.TotalKillCount.ToString(), Host.Screen());
	}

	[Fact]
	public void TowerFloorWonFromTheLobbyIsStoredAndRewarded()
	{
		using TestServer server = Login();
		int money = (int)server.Player["m_Money"];
		Host.Execute("click Btn_InfinityTower", TextWriter.Null);
		TestServer.Run(() => Host.Screen().Contains("Floor 0") && Host.Screen().Contains("Floor 1"));
		Host.Execute("click StartBtn", TextWriter.Null);
		TestServer.Run(() => GameManager.Instance != null && Game.m_IsGameStart);
		Assert.Equal(2, GameMode.GameModeSet);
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
	}

	[Fact]
	public void TapWithNoFoeInReachIsAMissAndWaitsOutTheMissDelay()
	{
		using TestServer server = Start(UIManager.eStoreType.Stage, 0);
		Host.Execute("touch left", TextWriter.Null);
		Assert.Equal(1, Game.m_Hero.MissCount);
		Assert.True(UIUnitController.Instance.m_Effect_Button_Click_Left.activeSelf);
		Assert.False(RewardManager.Instance.Perfect);
		Host.Execute("touch right", TextWriter.Null);
		Assert.Equal(1, Game.m_Hero.MissCount);
		Engine.Run(1f);
		Host.Execute("touch right", TextWriter.Null);
		Assert.Equal(2, Game.m_Hero.MissCount);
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
	}

	[Fact]
	public void StrikesToOneSideStartASmashThatATapOnTheTargetLands()
	{
		using TestServer server = Start(UIManager.eStoreType.Survival, 0);
		Fight(() => SpecialAttackManager.Instance.IsSmashActive);
		Enemy target = (Enemy)Game.m_Hero.temp_AssaultTaget;
		Assert.False(target.IsDeath);
		Assert.True(Game.m_StreamManager.m_bStreamStop);
		int score = RewardManager.Instance.RewardScore;
		Host.Execute("click Guide_Smash/m_TargetImg1", TextWriter.Null);
		Assert.Contains("BAD", Host.Screen());
		TestServer.Run(() => !SpecialAttackManager.Instance.IsSmashActive);
		Assert.True(target.IsDeath);
		Assert.False(Game.m_StreamManager.m_bStreamStop);
		Assert.True(RewardManager.Instance.RewardScore > score);
	}

	[Fact]
	public void SurvivalLifeDrainsOverTimeUntilItEndsTheRun()
	{
		using TestServer server = Start(UIManager.eStoreType.Survival, 0);
		Engine.Run(2f);
		Assert.Equal(Game.m_Hero.fLifeMax - 2f / Config.Instance.hpConsume, Game.m_Hero.Life, 1);
		Fight(() => UIManager.PopupRevival.gameObject.activeSelf);
		Assert.Equal(Game.m_StreamManager.EnemyMax, Game.TotalKillCount);
		Assert.True(Game.m_Hero.IsDeath);
	}
}
