// The host's part of the scenes that the game loads by name: their root components, the
// designer-set numbers the code needs, and the screen components carried under the GameObject
// fields that the code switches on. Everything else is filled with placeholders by the engine.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("SplashScene01", BuildSplash);
		Engine.RegisterScene("GameScene01_test1", BuildLobby);
		Engine.RegisterScene("GameScene01_test2", BuildGame);
	}

	static T Root<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	// Puts the component the real scene carries under a GameObject field that code switches on.
	static T Carry<T>(Component owner, string field, bool active = false) where T : Component
	{
		FieldInfo info = owner.GetType().GetField(field);
		GameObject go = (GameObject)info.GetValue(owner);
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	static void BuildSplash()
	{
		Root<ServerManager>("ServerManager");
		Root<BGMManager>("BGMManager");
		Root<IABManager>("IABManager");
		SplashManager splash = Root<SplashManager>("SplashManager");
		splash.m_fFadeSpeed = 0.1f;
		splash.m_fFadeDelay = 0.05f;
		splash.m_fImgShowTime = 1f;
		splash.m_Logo1.SetActive(false);
		splash.m_Logo2.SetActive(false);
		splash.m_Title.SetActive(false);
		Carry<UILogin>(splash, "m_LoginUI");
		Carry<ReporterGUI>(splash, "m_reporter");
	}

	static void BuildLobby()
	{
		UIManager ui = Root<UIManager>("UIManager");
		Carry<UIMainLobbyBG>(ui, "m_Lobby_BG", true);
		Carry<UIWorldMap>(ui, "m_Lobby_WorldMap");
		Carry<UIStance>(ui, "m_Lobby_Stance");
		Carry<UIFriend>(ui, "m_Lobby_Friend");
		Carry<UIRanking>(ui, "m_Lobby_Ranking");
		Carry<UI_Mail>(ui, "m_UIPresent");
		Carry<UI_LevelUp>(ui, "m_Levelup_Popup");
		Carry<UI_Complete>(ui, "m_Complete");
		Carry<Ui_InfinityTower_Result>(ui, "m_InfinityResult");
		Carry<UICashPackagePopup>(ui, "m_PackgePopup");
		Carry<UI_Event>(ui, "m_DailyEventPopup");
		Carry<UI_NoticeInfo>(ui, "m_UIImageNotice");
		Carry<UISpecialItemPopUp>(ui, "m_SpecialPopup");
		Carry<ReporterGUI>(ui, "m_reporter");
		Carry<UIHUD>(ui, "m_InGame_HUD");
	}

	static void BuildGame()
	{
		GameManager game = Root<GameManager>("GameManager");
		Root<SkillManager>("SkillManager");
		Root<FeverManager>("FeverManager");
		Root<SpecialAttackManager>("SpecialAttackManager");
		Root<RewardManager>("RewardManager");
	}
}
