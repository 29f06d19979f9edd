// The lobby, the world map, the tutorials and the back key, reached from the start as a player does.
using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test logs a new player in and drives the lobby through Click and Host.Execute, checking
/// widgets against values set on the server.
/// </summary>
public class LobbyTests
{
	// Changes the logged-in player on the server, then has the game refresh its copy.
	static void ServerSets(TestServer server, Action<JsonData> change, Func<bool> applied)
	{
		// The change goes straight into the server's stored JSON. The client sees it only after
		// the refresh asks for it, and Run waits until the applied check holds.
		change(server.Player);
		PlayerInfo.Instance.RefreshInfo(UIAtlasManager.eType.Item);
		TestServer.Run(applied);
	}

	// Logs a new player in and waits in the lobby until the game scene is loaded behind it.
	static void Lobby(TestServer server)
	{
		server.Login();
		TestServer.Run(() => GameManager.Instance != null);
	}

	/// <summary>
	/// The command's output is discarded; only its effect on the game matters.
	/// </summary>
	internal static void Click(string name)
	{
		Host.Execute("click " + name, TextWriter.Null);
	}

	[Fact]
	public void LobbyShowsLevelMoneyStaminaTimerAndTheEquippedStanceAndKeepsRefilledStamina()
	{
		using TestServer server = new TestServer();
		Lobby(server);
		// With staminaPerSec at 300, one point takes five minutes, so one second later the refill
		// timer reads 04:59 (or 05:00 at a boundary), which is why the pattern accepts 04 or 05.
		ServerSets(server, p => p["m_Stamina"] = 2, () => PlayerInfo.Instance.m_Stamina == 2);
		Engine.Run(1f);
		UIMainLobbyBG bg = UIMainLobbyBG.Instance;
		Assert.Equal("1", bg.m_LevelLabel.text);
		Assert.Equal("1,000", bg.m_MoneyLabel.text);
		Assert.Equal("10", bg.m_CashLabel.text);
		// Two stamina sprites show the full icon, matching the stamina of 2.
		Assert.Equal(2, Array.FindAll(bg.m_StaminasSprite, s => s.spriteName == "Main_Top_Icon_03").Length);
		Assert.Matches("^0[45]:[0-5][0-9]$", bg.m_StaminaTimeLabel.text);
		Assert.Equal("Mantis_effect", UI_OPMainLobby_Character.Instance.m_StanceEffect.spriteName);
		Assert.Contains("Player", Host.Screen());
		// A rate of 1 refills a point almost at once. Restoring 300 before the wait holds the gain
		// to one point, and the refilled 3 then reaches the server.
		Config.Instance.staminaPerSec = 1;
		TestServer.Run(() => PlayerInfo.Instance.m_Stamina == 3);
		Config.Instance.staminaPerSec = 300;
		TestServer.Run(() => (int)server.Player["m_Stamina"] == 3);
		// A fresh login reads 3 back from the server, so the refill was stored.
		Lobby(server);
		Assert.Equal(3, PlayerInfo.Instance.m_Stamina);
	}

	[Fact]
	public void WorldMapShowsStagesStarsAndLocksAndTheGateOpensForJadeForGood()
	{
		using TestServer server = new TestServer();
		Lobby(server);
		ServerSets(server, p =>
		{
			p["m_Cash"] = 40;
			// Ten cleared normal stages put the map on its second world.
			p["m_ClearedStages_Nomal"] = JsonMapper.ToObject("[{\"isClear\":2,\"isPerfect\":0,\"bestScore\":900,\"clearCount\":1}" + string.Concat(Enumerable.Repeat(",{\"isClear\":1,\"isPerfect\":1,\"bestScore\":500,\"clearCount\":1}", 9)) + "]");
		}, () => PlayerInfo.Instance.m_Cash == 40);
		Click("Btn_Stage");
		UIWorldMap map = UIWorldMap.Instance;
		Assert.Equal("2/2", map.m_WorldNum.text);
		Assert.False(map.m_StageButtons[0].lockSprite.enabled);
		Assert.True(map.m_StageButtons[1].lockSprite.enabled);
		UIWorldMap_LockInfo gate = map.m_UIWorldMap_LockInfo;
		// The gate costs 50 jade, so with 40 the purchase is refused and the server still holds
		// 40.
		Assert.Contains("Open now for 50 jade", Host.Screen());
		Click("m_Open_Cash");
		Engine.Run(0.5f);
		Assert.Contains("Not enough jade.", Host.Screen());
		Assert.Equal(40, (int)server.Player["m_Cash"]);
		// With 60 jade, paying 50 leaves 10 on both the server and the client.
		ServerSets(server, p => p["m_Cash"] = 60, () => PlayerInfo.Instance.m_Cash == 60);
		Click("m_Open_Cash");
		TestServer.Run(() => gate.m_Open_Nomal.activeInHierarchy);
		Assert.Equal(10, (int)server.Player["m_Cash"]);
		Assert.Equal(10, PlayerInfo.Instance.m_Cash);
		// After a new login the gate's lock panel is hidden, so the opening was stored.
		Lobby(server);
		Click("Btn_Stage");
		map = UIWorldMap.Instance;
		Assert.Equal("2/2", map.m_WorldNum.text);
		Assert.False(map.m_UIWorldMap_LockInfo.gameObject.activeInHierarchy);

		Click("m_LeftMapButton");
		Assert.Equal("1/2", map.m_WorldNum.text);
		// The first stage's isClear of 2 shows two stars of the first sprite and one of the
		// second.
		Assert.Equal(new[] { "03_Scenario_Icon_BossStar_01", "03_Scenario_Icon_BossStar_01", "03_Scenario_Icon_BossStar_02" }, Array.ConvertAll(map.m_StageButtons[0].m_ClearLevel, x => x.spriteName));
		Assert.True(map.m_StageButtons[1].m_PerfectMark.activeSelf);
		Assert.Equal("Icon_StageMob", map.m_StageButtons[0].bgSprite.spriteName);
		Assert.False(map.m_StageButtons[0].specialStageSprite.enabled);

		Click("btn_HardMode");
		Assert.True(GameMode.IsHard);
		Assert.True(map.m_StageButtons[0].m_HardModeMark.activeSelf);
		Click("m_StageButtons[1]");
		Assert.Contains("Thunderstorm round(2)", Host.Screen());
	}


	[Fact]
	public void MystiqueTutorialStepAdvancesOnItsGuideAndIsStored()
	{
		using TestServer server = new TestServer();
		Lobby(server);
		Host.Execute("call UIManager.UISet_MystiqueStore", TextWriter.Null);
		TutorialUICustom tutorial = TutorialUICustom.Instance;
		// Opening the Mystique store starts the Mystique tutorial step and shows its guide.
		GameObject guide = tutorial.m_StepGuides[(int)TutorialUICustom.eTutorialStep.Mystique];
		Assert.Equal(TutorialUICustom.eTutorialStep.Mystique, tutorial.m_TutorialStep);
		Assert.True(guide.activeSelf);
		Click("m_StepGuides[6]/Btn_Next");
		Assert.False(guide.activeSelf);
		Assert.True(PlayerInfo.Instance.m_Tutorial_Mystique);
		// The stored player has no such key until the client sends it, hence the ContainsKey check
		// before the cast.
		TestServer.Run(() => server.Player.ContainsKey("m_Tutorial_Mystique") && (bool)server.Player["m_Tutorial_Mystique"]);
	}

	[Fact]
	public void BackKeyClosesTheTopPanelsThenOpensTheQuitDialog()
	{
		using TestServer server = new TestServer();
		Lobby(server);
		ServerSets(server, p => p["m_TutorialState"] = 4, () => PlayerInfo.Instance.m_TutorialState == 4);
		// The limited offer at login closes through its notice to its icon.
		Host.Execute("key Escape", TextWriter.Null);
		Assert.True(UIManager.Instance.m_LimitCloseNotice.activeSelf);
		Host.Execute("key Escape", TextWriter.Null);
		Assert.False(UIManager.Instance.m_LimitCloseNotice.activeSelf);
		Assert.True(UIManager.Instance.m_LimitPackageIcon.activeSelf);
		Click("Btn_Stage");
		Click("m_StageButtons[0]");
		// Each Escape closes only the topmost panel: first the stage's store, then the world map
		// once its half-second close has run.
		Host.Execute("key Escape", TextWriter.Null);
		Assert.False(UIManager.Instance.m_Lobby_GameStore.activeSelf);
		Host.Execute("key Escape", TextWriter.Null);
		Engine.Run(0.5f);
		Assert.False(UIManager.Instance.m_Lobby_WorldMap.activeSelf);

		Host.Execute("key Escape", TextWriter.Null);
		Assert.Contains("Quit the game?", Host.Screen());
		// A second Escape closes the quit dialog instead of quitting; a third opens it again for
		// its OK.
		Host.Execute("key Escape", TextWriter.Null);
		Assert.DoesNotContain("Quit the game?", Host.Screen());
		Host.Execute("key Escape", TextWriter.Null);
		Click("m_EXIT_Popup/m_TwoBtn/Btn_Ok");
		Assert.True(Engine.QuitRequested);
	}
}

