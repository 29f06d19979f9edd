// The host's part of the scenes that the game loads by name: their root components, the
// designer-set numbers the code needs, and the screen components carried under the GameObject
// fields that the code switches on. Everything else is filled with placeholders by the engine.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// The project's script execution order: UIManager starts after the scripts of its scene, whose
		// instances its Start reads (the lobby's character, the atlas manager, the run's managers).
		Engine.ExecutionOrder[typeof(UIManager)] = 100;
		Engine.RegisterScene("SplashScene01", BuildSplash);
		Engine.RegisterScene("GameScene01_test1", BuildLobby);
		// The lobby scene holds the run's roots too, as UIManager.Start reads GameManager and
		// StoreItemManager; the stage scene loaded beside it carries only art.
		Engine.RegisterScene("GameScene01_test2", () => { });
		Engine.RegisterScene("MobileShaderTest", BuildShaderTest);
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

	// A child object under parent, as the scene holds it, with the components the code reads there.
	static GameObject Child(GameObject parent, string path, params System.Type[] components)
	{
		foreach (string name in path.Split('/'))
		{
			Transform t = parent.transform.Find(name);
			if (t == null)
			{
				t = new GameObject(name).transform;
				t.parent = parent.transform;
			}
			parent = t.gameObject;
		}
		foreach (System.Type type in components) parent.AddComponent(type);
		return parent;
	}

	// Makes go a button whose onClick runs the target's handler.
	static GameObject Button(GameObject go, MonoBehaviour target, string handler)
	{
		UIButton button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, handler));
		return go;
	}

	// A message popup, closed at load; the back key presses its cancel button (or its only one).
	static void Popup(UI_Popup popup)
	{
		popup.gameObject.SetActive(false);
		Button(Child(popup.m_OneBtn, "Btn_Ok"), popup, "OnClickOk").AddComponent<UIEscUnit>();
		Button(Child(popup.m_TwoBtn, "Btn_Ok"), popup, "OnClickOk");
		Button(Child(popup.m_TwoBtn, "Btn_Cancel"), popup, "OnClickCancel").AddComponent<UIEscUnit>();
	}

	// A back button on a panel (a child Btn_Back, or the button the panel has): it closes the panel, and so does the back key.
	static void BackButton(GameObject panel, GameObject button = null)
	{
		Closes(button ?? Child(panel, "Btn_Back"), panel).AddComponent<UIEscUnit>();
	}

	// Makes a tap on button close the panel.
	static GameObject Closes(GameObject button, GameObject panel)
	{
		CloseUI close = button.AddComponent<CloseUI>();
		close.m_Animator = null;
		close.m_CloseUI = panel;
		return button;
	}

	static void BuildSplash()
	{
		Root<ServerManager>("ServerManager");
		BGMManager bgm = Root<BGMManager>("BGMManager");
		bgm.m_BGMAudioSource.loop = true;
		bgm.m_bgms = System.Array.ConvertAll(new[] { "title.old", "select", "boss", "sepia", "bonus1", "music1", "music2", "music4", "music5", "music6", "music7", "music8", "Result_Clear_Bgm", "Result_Fail_BGM" }, name => new AudioClip { name = name });
		Root<IABManager>("IABManager");
		Root<InterstitialAd>("InterstitialAd");
		SplashManager splash = Root<SplashManager>("SplashManager");
		splash.m_fFadeSpeed = 0.1f;
		splash.m_fFadeDelay = 0.05f;
		splash.m_fImgShowTime = 1f;
		splash.m_Logo1.SetActive(false);
		splash.m_Logo2.SetActive(false);
		splash.m_Title.SetActive(false);
		UILogin login = Carry<UILogin>(splash, "m_LoginUI");
		Popup(login.PopupDialog);
		// The login panel, shown when there is no Play Games sign-in, and the join panel that it opens.
		login.m_PanelLogin.SetActive(false);
		login.m_PanelJoin.SetActive(false);
		Button(Child(login.m_PanelLogin, "Btn_Login"), login, "Login");
		Button(Child(login.m_PanelLogin, "Btn_Guest"), login, "GuestLogin");
		Child(login.m_PanelLogin, "Btn_Join", typeof(OpenUI)).GetComponent<OpenUI>().m_OpenUI = login.m_PanelJoin;
		Button(Child(login.m_PanelJoin, "Btn_Ok"), login, "Join");
		// The ID and password boxes on their panels, each with the label its text shows on (a password as stars); a tap empties it.
		foreach (UIInput box in new[] { login.m_LabelID, login.m_LabelPW, login.m_JoinID, login.m_JoinPW, login.m_JoinConfirmPW })
		{
			box.transform.parent = (box == login.m_LabelID || box == login.m_LabelPW ? login.m_PanelLogin : login.m_PanelJoin).transform;
			box.label = Child(box.gameObject, "Label", typeof(UILabel)).GetComponent<UILabel>();
			box.gameObject.AddComponent<InputController>().m_Type = box == login.m_LabelID || box == login.m_JoinID ? InputController.eType.Normal : InputController.eType.Password;
		}
		Carry<ReporterGUI>(splash, "m_reporter").gameObject.AddComponent<GUIText>().gameObject.AddComponent<HUDFPS>();
	}

	static void BuildLobby()
	{
		GameManager game = BuildGame();
		UIManager ui = Root<UIManager>("UIManager");
		foreach (UI_Popup popup in new[] { ui.m_Popup, ui.m_EXIT_Popup, ui.m_PopupRevival }) Popup(popup);
		foreach (Component closed in new Component[] { ui.m_ItemPopup, ui.m_UserPopup, ui.m_AttendCheck, ui.m_Mission, ui.m_CashStore, ui.m_SkillStore, ui.m_WaitPopup, ui.m_TotalRank, ui.m_InGame_Pause })
			closed.gameObject.SetActive(false);
		foreach (GameObject closed in new[] { ui.m_Lobby_GameStore, ui.m_UIResult, ui.m_UISkillStore, ui.m_ItemInfoPopup, ui.m_BM_Enchant_Popup, ui.m_InfinityTowerItemShop, ui.m_LimitPackageIcon, ui.m_LimitCloseNotice })
			closed.SetActive(false);
		BackButton(ui.m_AttendCheck.gameObject);
		BackButton(ui.m_UserPopup.gameObject);
		Child(ui.m_BM_Enchant_Popup, "Continue/02_Sprite_InBG");
		Child(ui.m_BM_Enchant_Popup, "Continue/v460");
		Button(Child(ui.m_InGame_Pause.gameObject, "Btn_Continue"), ui, "Continue_Game").AddComponent<UIEscUnit>();
		Button(Child(ui.m_InGame_Pause.gameObject, "Btn_Quit"), ui, "Quit_Game");
		// The tower's pause and its ad panel: continue (or watch the ad) and quit (or go on without it).
		Button(Child(ui.m_InGame_Pause.m_InfinityContinue_Ob, "Continue_Button"), ui.m_InGame_Pause, "Start_Continue_Game");
		Button(Child(ui.m_InGame_Pause.m_InfinityContinue_Ob, "Quit_Button"), ui, "Quit_Game");
		Child(ui.m_Lobby_GameStore, "StageInfo", typeof(UI_StageInfo));
		Button(Child(ui.m_Lobby_GameStore, "Btn_Back", typeof(UIEscUnit)), ui, "StoreBack");
		Root<UIVersion>("UIVersion");

		UIMainLobbyBG bg = Carry<UIMainLobbyBG>(ui, "m_Lobby_BG", true);
		bg.m_LevelUP_Panel.SetActive(false);
		bg.m_LevelUP_Panel.AddComponent<AutoCloseUI>().m_fCloseTime = 2f;
		bg.m_PanelNotice.SetActive(false);
		bg.m_LabelNotice.transform.parent = bg.m_PanelNotice.transform;
		// The notice's back button closes it and goes on to the attendance sheet; so does the back key.
		BackButton(bg.m_PanelNotice);
		Button(Child(bg.m_PanelNotice, "Btn_Back"), bg, "OnclickHideNotice");
		UI_OPMainLobby_Character lobby = Carry<UI_OPMainLobby_Character>(ui, "m_Lobby", true);
		Child(lobby.obj_100_Sprite_440, "14_Sprite_Star", typeof(UISprite));
		Child(lobby.obj_100_Sprite_440, "14_Sprite_Star/15_Label_GradDigit", typeof(UILabel));
		Child(lobby.obj_100_Sprite_440, "12_Sprite_ExpBG", typeof(UISprite));
		Child(lobby.obj_100_Sprite_440, "12_Sprite_ExpBG/13_Sprite_Exp", typeof(UISprite));
		Child(lobby.obj_100_Sprite_440, "12_Sprite_ExpBG/16_Label_ExpDigit", typeof(UILabel));
		lobby.m_StanceEnchant.transform.parent = Child(lobby.gameObject, "StanceEnchantBG").transform;
		Button(Child(lobby.m_StartBtns, "Btn_Stage"), ui, "SetStoreType_Stage");
		Button(Child(lobby.m_StartBtns, "Btn_Survival"), ui, "SetStoreType_Survival");
		// The survival store hides the start buttons; the lobby's start button shows them again.
		Child(lobby.gameObject, "Btn_Start", typeof(OpenUI)).GetComponent<OpenUI>().m_OpenUI = lobby.m_StartBtns;
		UINickName nick = Child(lobby.gameObject, "Panel_NickName").AddComponent<UINickName>();
		nick.gameObject.SetActive(false);
		Button(Child(nick.gameObject, "Btn_Ok"), nick, "OnClickNickName");
		lobby.m_NickName.gameObject.AddComponent<OpenUI>().m_OpenUI = nick.gameObject;
		GameObject voice = Child(lobby.gameObject, "Character_Voice", typeof(AudioSource));
		voice.AddComponent<PlayRandomSound>().clips = new[] { new AudioClip { name = "voice_01" }, new AudioClip { name = "voice_02" }, new AudioClip { name = "voice_03" } };
		Button(voice, voice.GetComponent<PlayRandomSound>(), "Play");

		UIWorldMap map = Carry<UIWorldMap>(ui, "m_Lobby_WorldMap");
		BackButton(map.gameObject);
		map.gameObject.AddComponent<SelectBGMPlayer>();
		Child(map.btn_NormalMode.gameObject, "17_Checkmark_ADD");
		Child(map.btn_HardMode.gameObject, "15_Checkmark_ADD");
		Button(map.btn_NormalMode.gameObject, map, "SetHardMode");
		Button(map.btn_HardMode.gameObject, map, "SetHardMode");
		Button(map.m_LeftMapButton, map, "PreviousPage");
		Button(map.m_RightMapButton, map, "NextPage");
		foreach (UI_Stage_Button stage in map.m_StageButtons)
		{
			Object.DestroyImmediate(stage.m_UIWorldMap.gameObject);
			stage.m_UIWorldMap = map;
			System.Array.Resize(ref stage.m_ClearLevel, 3);
			Button(stage.gameObject, stage, "SelectStage");
		}
		UIWorldMap_LockInfo lockInfo = map.m_UIWorldMap_LockInfo;
		Object.DestroyImmediate(map.m_StageLock);
		map.m_StageLock = lockInfo.gameObject;
		Button(lockInfo.m_Open_Nomal, lockInfo, "Close");
		Button(lockInfo.m_Open_Nomal, lockInfo, "AchievementReward");
		Button(lockInfo.m_Open_Cash, lockInfo, "CashOpen");
		lockInfo.m_CashBtnLab.transform.parent = lockInfo.m_Open_Cash.transform;
		Button(lockInfo.m_Open_Link, lockInfo, "OpenLink");
		lockInfo.m_OpenEffect.SetActive(false);
		UI_ShopItem_BookInfo mapItemInfo = Child(map.gameObject, "MapItemInfo", typeof(UI_ShopItem_BookInfo)).GetComponent<UI_ShopItem_BookInfo>();
		mapItemInfo.gameObject.SetActive(false);
		BackButton(mapItemInfo.gameObject);
		foreach (int item in new[] { 100, 200 })
		{
			UI_MapItemIconInfo icon = Child(map.gameObject, "MapItemIcon_" + item, typeof(UI_MapItemIconInfo)).GetComponent<UI_MapItemIconInfo>();
			icon.iItemIndex = item;
			icon.m_UI_ShopItem_BookInfo = mapItemInfo;
			Object.DestroyImmediate(icon.m_Info_Panel);
			icon.m_Info_Panel = mapItemInfo.gameObject;
		}

		GameObject inGame = ui.m_InGameUI;
		Child(inGame, "Guide", typeof(UIGuide));
		Child(inGame, "TempGuide", typeof(UITempGuide));
		inGame.AddComponent<InGameBGMPlayer>();
		TutorialUICustom tutorial = Root<TutorialUICustom>("TutorialUICustom");
		foreach (GameObject guide in tutorial.m_StepGuides)
		{
			guide.SetActive(false);
			Button(Child(guide, "Btn_Next"), ui, "CheckTut");
		}
		foreach (GameObject guide in tutorial.m_SuvivalGuides) guide.SetActive(false);
		foreach (GameObject guide in new[] { tutorial.m_BrawlerLeftGuide, tutorial.m_BrawlerRightGuide, tutorial.m_TheOneGuide, tutorial.m_AngelGuide, tutorial.m_SmashRoundGuide })
		{
			guide.SetActive(false);
			Button(Child(guide, "Btn_Next"), ui, "CheckTut");
		}
		// The first battle's last guide shows its reward, the start skill, above the button that ends it.
		tutorial.m_StepGuides[(int)TutorialUICustom.eTutorialStep.WhoIsTheOne].AddComponent<UI_Tutorial_Reward>();
		foreach (TutorialUICustom.eTutorialStep step in new[] { TutorialUICustom.eTutorialStep.InGameEnd, TutorialUICustom.eTutorialStep.ArtifactEnd })
		{
			UI_Tutorial_Reward reward = tutorial.m_StepGuides[(int)step].AddComponent<UI_Tutorial_Reward>();
			Object.DestroyImmediate(reward.transform.Find("Btn_Next").gameObject);
			Button(Child(reward.gameObject, "Btn_Next"), reward, "NextStep");
		}
		tutorial.m_Tutorial_TempBtn = null;

		Carry<UIFriend>(ui, "m_Lobby_Friend");
		Carry<UIRanking>(ui, "m_Lobby_Ranking");
		Carry<UI_Mail>(ui, "m_UIPresent");
		Button(Child(Carry<UI_LevelUp>(ui, "m_Levelup_Popup").gameObject, "Btn_Ok"), ui, "UISet_Levelup_Close").AddComponent<UIEscUnit>();
		// The complete notice closes by its button (a tutorial's target too), and so does the back key.
		GameObject complete = Carry<UI_Complete>(ui, "m_Complete").gameObject;
		BackButton(complete, Child(complete, "Btn_Ok", typeof(UIButton)));
		Carry<Ui_InfinityTower_Result>(ui, "m_InfinityResult");
		// The package offer: its close asks first in a notice, whose OK leaves the limited offer on its countdown icon and whose
		// cancel goes back to the offer; a tap on the icon opens the offer again.
		UICashPackagePopup package = Carry<UICashPackagePopup>(ui, "m_PackgePopup");
		Button(Child(package.gameObject, "Btn_Buy"), package, "OnClickBuy");
		Button(Child(package.gameObject, "Btn_Close"), ui, "LimitPackageClose").AddComponent<UIEscUnit>();
		foreach (UILabel label in new[] { ui.m_LimitCloseNotice_Label, ui.m_LimitOK_Label, ui.m_LimitCancel_Label })
			label.transform.parent = ui.m_LimitCloseNotice.transform;
		Button(Child(ui.m_LimitCloseNotice, "Btn_Ok"), ui, "PopupCloseOK").AddComponent<UIEscUnit>();
		Closes(Child(ui.m_LimitCloseNotice, "Btn_Cancel", typeof(OpenUI)), ui.m_LimitCloseNotice).GetComponent<OpenUI>().m_OpenUI = package.gameObject;
		ui.m_LimitedTime.transform.parent = ui.m_LimitPackageIcon.transform;
		ui.m_LimitPackageIcon_Label.transform.parent = ui.m_LimitPackageIcon.transform;
		Button(Button(ui.m_LimitPackageIcon, ui, "LimitedPackageIconClick"), ui, "OpenPackagePopup");
		ui.m_DailyEventPopup.SetActive(false);
		foreach (DaliyEventManager.eDaliyEventType type in System.Enum.GetValues(typeof(DaliyEventManager.eDaliyEventType)))
			Child(ui.m_DailyEventPopup, "Event_" + type, typeof(UI_Event)).GetComponent<UI_Event>().dayType = type;
		BackButton(ui.m_DailyEventPopup);
		UI_NoticeInfo notice = Carry<UI_NoticeInfo>(ui, "m_UIImageNotice");
		Button(Child(notice.gameObject, "Btn_View"), notice, "ViewNotice");
		BackButton(notice.gameObject);
		Button(Child(notice.gameObject, "Btn_Back"), ui, "SetSpecialPopup");
		BackButton(Carry<UISpecialItemPopUp>(ui, "m_SpecialPopup").gameObject);
		Carry<ReporterGUI>(ui, "m_reporter").gameObject.AddComponent<GUIText>().gameObject.AddComponent<HUDFPS>();
		// The ad test screen is one of the developers' tools: its buttons show and hide a smart and a
		// medium banner and the interstitial's object.
		GoogleAdsTest adsTest = Child(ui.m_reporter, "GoogleAdsTest", typeof(GoogleAdsTest)).GetComponent<GoogleAdsTest>();
		adsTest.smartBanner.AddComponent<BannerAd>().size = BannerAd.Size.SmartBanner;
		adsTest.midBanner.AddComponent<BannerAd>().size = BannerAd.Size.MediumRectangle;
		foreach (GameObject ad in new[] { adsTest.smartBanner, adsTest.midBanner, adsTest.interstitial })
			ad.SetActive(false);
		Carry<UIHUD>(ui, "m_InGame_HUD");
		UIOption option = Carry<UIOption>(Root<OpenUI>("Button_Option"), "m_OpenUI");
		option.name = "Panel_Option";
		Child(option.gameObject, "Button_OptionClose", typeof(CloseUI)).GetComponent<CloseUI>().m_CloseUI = option.gameObject;
		Button(Child(option.gameObject, "Btn_ServiceCenter"), ui, "Open_ServiceCenter");
		Child(option.gameObject, "Btn_Homepage", typeof(OpenURLOnClick1)).GetComponent<OpenURLOnClick1>().url = "http://www.naver.com/";
		GooglePlusOne plusOne = Child(option.gameObject, "Btn_GooglePlusOne", typeof(UIButton), typeof(UIToggle), typeof(GooglePlusOne)).GetComponent<GooglePlusOne>();
		plusOne.onAni = "PlusOne_On";
		plusOne.offAni = "PlusOne_Off";
		Button(option.bgSoundToggle.gameObject, option, "ClickBgSoundButton");
		Button(option.effectSoundToggle.gameObject, option, "ClickEffSoundButton");
		Button(option.staminaPushToggle.gameObject, option, "ClickStaminaLacalPushButton");
		foreach (UIToggle toggle in new[] { option.bgSoundToggle, option.effectSoundToggle, option.staminaPushToggle })
		{
			ClickAnimation click = toggle.gameObject.AddComponent<ClickAnimation>();
			click.onAni = "Option_On";
			click.offAni = "Option_Off";
		}
		Button(option.m_BtnLogout.gameObject, ui, "LogOut");
		option.m_vibrateSlider.onChange.Add(new EventDelegate(option, "SetVibrate"));
		UIRevival_Time revival = ui.m_PopupRevival.gameObject.AddComponent<UIRevival_Time>();
		revival.m_UI_Popup = ui.m_PopupRevival;
		Button(revival.m_RevivalBtn, revival, "ADShow");
		Root<AdColonyAdManager>("AdColonyAdManager");
		new GameObject("UI Root", typeof(UIRoot));
		new GameObject("UI Root Camera", typeof(Camera), typeof(UICamera));
		Root<UIAtlasManager>("UIAtlasManager");
		BuildStores(ui);
		BuildSocial(ui);
		BuildTower(ui);
		BuildGameUI(game, ui);
	}

	// The infinity tower: the lobby's tower button, the tower panel with the top player, the floor
	// list (rows from a template), start and back buttons, and the tower result's labels and buttons.
	static void BuildTower(UIManager ui)
	{
		Button(Child(ui.m_InfinityButton, "Btn_InfinityTower"), ui, "InfinityTowerStartGame");
		GameObject panel = ui.m_InfinityTowerItemShop;
		panel.name = "Panel_InfiniteTower";
		panel.transform.parent = ui.m_Lobby.transform;
		UI_InfinityTower_Lobby tower = panel.AddComponent<UI_InfinityTower_Lobby>();
		tower.m_StanceEnchant.transform.parent = Child(panel, "StanceEnchantBG").transform;
		foreach (string label in new[] { "05_Label_TopITNick", "06_Label_TopITFloor", "07_Label_TopIT" })
			Child(tower.TopInfinityTower, label, typeof(UILabel));
		Button(tower.StartBtn.gameObject, tower, "InfinityGameStart");
		BackButton(panel);
		UI_InfinityTowerScroll scroll = Child(panel, "FloorScroll", typeof(UI_InfinityTowerScroll)).GetComponent<UI_InfinityTowerScroll>();
		Object.DestroyImmediate(scroll.scrollView.gameObject);
		scroll.scrollView = scroll.gameObject.AddComponent<UIScrollView2>();
		scroll.scrollView.cellHeight = 100f;
		cUIScrollListBase floor = scroll.scrollViewTempGo.AddComponent<cUIScrollListBase>();
		Child(floor.FloorObject, "14_Label_RankingDigit", typeof(UILabel));
		Child(floor.FloorObject, "15_Sprite_ModeIcon", typeof(UISprite));

		Ui_InfinityTower_Result result = ui.m_InfinityResult.GetComponent<Ui_InfinityTower_Result>();
		Child(result.m_LastFloor, "09_Label_FloorTitle", typeof(UILabel));
		Child(result.m_LastFloor, "09_Label_FloorDigit", typeof(UILabel));
		foreach (UISprite reward in result.m_Result_Sprite)
			Child(reward.gameObject, "14_Label_FistRewardDigit", typeof(UILabel));
		Button(Child(ui.m_InfinityResult, "Btn_OK"), ui, "Result_OK");
	}

	// The lobby's buttons to mail, missions and friends, their tabs, the rows of their lists with
	// the rows' buttons, as their templates carry them, the notice of a finished mission and the
	// survival store's ranking.
	static void BuildSocial(UIManager ui)
	{
		UI_Mail mail = ui.m_UIPresent.GetComponent<UI_Mail>();
		// The notice tab's text flows up and down by itself in its scroll view.
		mail.m_LabelNotice.transform.parent = Child(mail.gameObject, "Scroll_Notice", typeof(UIPanel), typeof(UIScrollView), typeof(AutoFlow)).transform;
		UI_MessageInfo message = mail.m_MessageItem.AddComponent<UI_MessageInfo>();
		Object.DestroyImmediate(message.m_UI_Mail);
		message.m_UI_Mail = mail.gameObject;
		Button(message.m_MessageGetReward, message, "GetMessage");
		Button(message.m_MessageDelete, message, "DeleteMessage");
		Object.DestroyImmediate(message.m_SkillPanel);
		message.m_SkillPanel = ui.m_SkillStore.m_UIItemBuy;
		Button(mail.m_btn_ReceiveAll.gameObject, mail, "GetMessageAll");

		UI_Mission mission = ui.m_Mission;
		UI_MissionInfo missionInfo = mission.m_Item.AddComponent<UI_MissionInfo>();
		Object.DestroyImmediate(missionInfo.m_UI_Mission.gameObject);
		missionInfo.m_UI_Mission = mission;
		Button(missionInfo.m_MissionButtion_Icon.gameObject, missionInfo, "OnClickReward");
		Tab(mission.m_MissionToggle, 2, mission, "SetMissionList").startsActive = true;
		Tab(mission.m_ToggleAchieve, 2, mission, "SetAchieveList");
		Root<UI_Mission_Notice>("UI_Mission_Notice");

		UIFriend friend = ui.m_Lobby_Friend.GetComponent<UIFriend>();
		UIRanking ranking = ui.m_Lobby_Ranking.GetComponent<UIRanking>();
		// A tap on a row of the friends or the ranking shows that player's details.
		foreach (DListViewController list in new DListViewController[] { friend, ranking })
		{
			list.m_Template.SetActive(false);
			Button(list.m_Template, list.m_Template.AddComponent<UIUserInfoPanel>(), "OnClickUserInfo");
			Child(list.m_Template, "m_TrainStar/51_Label_GradeDigit", typeof(UILabel));
		}
		UIFriendButtonControl control = friend.m_Template.AddComponent<UIFriendButtonControl>();
		foreach (string handler in new[] { "Delete", "Gift", "RequestDeny", "RequestAdmit", "Request" })
			Button((GameObject)typeof(UIFriendButtonControl).GetField("m_Btn" + handler).GetValue(control), control, "OnClick" + handler);
		Tab(friend.m_ToggleFriend, 1, friend, "SetUIStateFriend").startsActive = true;
		Tab(friend.m_ToggleWait, 1, friend, "SetUIStateWaitRequest");
		Tab(friend.m_ToggleFind, 1, friend, "SetUIStateStranger");
		Child(ranking.m_MyRankInfo.m_TrainStar, "51_Label_GradeDigit", typeof(UILabel));
		// The league's reward table, opened from the ranking, with its row template's widgets.
		UIRankReward table = Carry<UIRankReward>(ranking, "rankPanel");
		Object.DestroyImmediate(table.template.gameObject);
		table.template = Child(table.gameObject, "RewardUnit", typeof(UIRankRewardUnit)).GetComponent<UIRankRewardUnit>();
		Button(Child(ranking.gameObject, "Btn_League"), ranking, "OnClickLeague");
		BackButton(table.gameObject);
		// The last league's reward and the class change, closed at load; the reward's OK goes on to the class change.
		foreach (Component popup in new Component[] { ranking.m_Reward, ranking.m_ClassUp, ranking.m_ClassDown })
		{
			popup.gameObject.SetActive(false);
			BackButton(popup.gameObject);
		}
		Button(Child(ranking.m_Reward.gameObject, "Btn_Back"), ranking, "OnClassChange");
		StoreItem store = ui.m_Lobby_GameStore.GetComponent<StoreItem>();
		// The store is part of the lobby: hidden with it for a run, it shows the ranking anew on the return.
		store.transform.parent = ui.m_Lobby.transform;
		Object.DestroyImmediate(store.m_UIRanking.gameObject);
		store.m_UIRanking = ranking;

		// The store's start opens the pick of a friend for the run (it closes at once for a stage); its start begins the run.
		GameObject selectGo = Child(ui.m_Lobby_GameStore, "Panel_FriendSelect");
		selectGo.SetActive(false);
		UIFriendSelect select = selectGo.AddComponent<UIFriendSelect>();
		select.m_Noodles.SetActive(false);
		select.m_Template.SetActive(false);
		select.m_Template.AddComponent<UIUserInfoPanel>();
		Child(select.m_Template, "m_TrainStar/51_Label_GradeDigit", typeof(UILabel));
		UIFriendSelectBtnControl pick = select.m_Template.AddComponent<UIFriendSelectBtnControl>();
		pick.m_ToggleSelect.onChange.Add(new EventDelegate(pick, "OnToogleSelect"));
		Button(select.m_Template, pick, "OnClickUserInfo");
		Button(Child(selectGo, "Btn_GameStart"), select, "UI_GameStart3");
		ui.m_Lobby_GameStore_StartButton.gameObject.AddComponent<OpenUI>().m_OpenUI = selectGo;
		BackButton(selectGo);

		// The lobby's leaderboards: the total one's button opens Play Games' board and shows the player's rank and score there.
		Root<OpenUI>("Button_TotalRank").m_OpenUI = ui.m_TotalRank.gameObject;
		Button(Child(ui.m_TotalRank.gameObject, "Btn_Total"), ui.m_TotalRank, "OpenLeaderboardTotal");
		BackButton(ui.m_TotalRank.gameObject);
		Root<OpenUI>("Button_Mail").m_OpenUI = ui.m_UIPresent;
		Root<OpenUI>("Button_Mission").m_OpenUI = mission.gameObject;
		Root<OpenUI>("Button_Friend").m_OpenUI = ui.m_Lobby_Friend;
		foreach (GameObject panel in new[] { ui.m_UIPresent, mission.gameObject, ui.m_Lobby_Friend })
			BackButton(panel);
	}

	// A tab of a panel: choosing it runs the panel's handler.
	static UIToggle Tab(UIToggle toggle, int group, MonoBehaviour target, string handler)
	{
		toggle.group = group;
		toggle.onChange.Add(new EventDelegate(target, handler));
		return toggle;
	}

	// The stores the lobby opens: boosters before a run, stances, mystiques and artifacts, the cash shop.
	static void BuildStores(UIManager ui)
	{
		StoreItem booster = ui.m_Lobby_GameStore.AddComponent<StoreItem>();
		System.Array.Resize(ref booster.m_BuyItemButton, 6);
		System.Array.Resize(ref booster.m_PlayerItemCount, 6);
		System.Array.Resize(ref booster.m_PlayerItemName, 6);
		// Toggle i picks booster type i+1, the last the random item, as StoreItem.ClearItem reads them back.
		string[] picks = { "BuyHpUp", "BuyScoreUp", "BuyRevival", "BuyExpUp", "BuyArmorUp", "BuyRandomItem" };
		for (int i = 0; i < picks.Length; i++)
			Button(booster.m_BuyItemButton[i], booster, picks[i]).AddComponent<UIToggle>().group = 3;
		booster.m_Noodles.SetActive(false);
		Button(Child(ui.m_Lobby_GameStore, "Btn_Buy"), booster, "BuySelectItem");
		Button(ui.m_Lobby_GameStore_StartButton.gameObject, booster, "StartNoodles");

		UI_FistStore fist = Carry<UI_FistStore>(ui, "m_Lobby_Stance");
		fist.scrollUIGird.AddComponent<UIGrid>();
		UIStance stance = Carry<UIStance>(fist, "scrollViewTempGo");
		Object.DestroyImmediate(stance.m_FistStoreUI.gameObject);
		stance.m_FistStoreUI = fist;
		foreach (string path in new[] { "42_Sprite_FistNameBG/48_Sprite_StarBG", "42_Sprite_FistNameBG/45_Sprite_ExpGagueBG", "42_Sprite_FistNameBG/45_Sprite_ExpGagueBG/46_Sprite_ExpGague" })
			Child(stance.gameObject, path, typeof(UISprite));
		foreach (string path in new[] { "42_Sprite_FistNameBG/48_Sprite_StarBG/49_Label_StarDigit", "24_Label_OneCombo", "24_Label_OneCombo/24_Label_OneComboDigit", "24_Label_OneDuration", "24_Label_OneDuration/24_Label_OneDurationDigit" })
			Child(stance.gameObject, path, typeof(UILabel));
		Button(stance.buyButtonGo, stance, "BuyStance");
		Button(stance.equipButtonGo, stance, "EquipStance");
		Button(stance.fistEnchantPlusButtonGo, stance, "OpenStanceInfo");
		BackButton(fist.gameObject);
		Child(ui.m_Lobby, "Btn_Stance", typeof(OpenUI)).GetComponent<OpenUI>().m_OpenUI = fist.gameObject;
		Button(Child(ui.m_Lobby, "Btn_Mystique"), ui, "UISet_MystiqueStore");
		Button(Child(ui.m_Lobby, "Btn_Artifact"), ui, "UISet_ArtifactStore");
		Button(Child(ui.m_Lobby, "Btn_GoldShop"), ui, "OpenCashShop_Money");
		Button(Child(ui.m_Lobby, "Btn_CashShop"), ui, "OpenCashShop_Cash");
		// The Play Games group (Android's): achievements and leaderboards.
		GameObject google = ui.m_Lobby.GetComponent<UI_OPMainLobby_Character>().m_BtnGoogle;
		Button(Child(google, "Btn_Achievements"), ui, "OpenGPGAchievements");
		Button(Child(google, "Btn_Leaderboards"), ui, "OpenGPGLeaderBoard");
		UIItemInfo info = ui.m_ItemPopup;
		Button(info.m_BtnEnchantFist, info, "OnClickEnchant");
		Button(info.m_BtnEnchant, info, "OnClickEnchant");
		Button(info.m_BtnEquip, info, "OnClickEquip");
		Button(info.m_BtnSell, info, "OnClickSell");
		BackButton(info.gameObject);

		GameObject skillGo = new GameObject("Panel_SkillStore");
		skillGo.SetActive(false);
		UI_SkillStore skill = skillGo.AddComponent<UI_SkillStore>();
		ui.m_UISkillStore = skillGo;
		ui.m_SkillStore = skill;
		Transform anchor = Child(skillGo, "01_Anchor_Center").transform;
		BackButton(skillGo);
		UIInventoryMystique mystiques = Carry<UIInventoryMystique>(skill, "m_UIInventoryMystique");
		mystiques.m_Item_Panel.AddComponent<UIGrid>();
		Button(Child(mystiques.gameObject, "Btn_Exit"), mystiques, "Exit").AddComponent<UIEscUnit>();
		UISlotMystique mystique = Carry<UISlotMystique>(mystiques, "m_Item");
		Object.DestroyImmediate(mystique.m_ParentUI.gameObject);
		mystique.m_ParentUI = mystiques;
		Button(mystique.m_BtnBuy, mystique, "OnClickBuy");
		Button(mystique.m_BtnEquip, mystique, "OnClickEquip");
		mystique.m_LockObj.SetActive(false);
		// An owned mystique's level and effect with its enchant button, on its row and on the store's three equip slots.
		Object.DestroyImmediate(mystique.m_SubInfo.gameObject);
		mystique.m_SubInfo = Child(mystique.gameObject, "SubInfo", typeof(UIItemSubInfo)).GetComponent<UIItemSubInfo>();
		Button(mystique.m_SubInfo.m_BtnEnchant, mystique.m_SubInfo, "OnClickEnchant");
		// A tap on an equip slot opens the inventory to choose what it holds.
		System.Array.Resize(ref skill.m_Slots, 3);
		for (int i = 0; i < skill.m_Slots.Length; i++)
		{
			Button(skill.m_Slots[i].gameObject, skill, "OpenInventory_Change" + (i + 1));
			Button(skill.m_Slots[i].m_SubInfo.m_BtnEnchant, skill.m_Slots[i].m_SubInfo, "OnClickEnchant");
		}
		// A locked slot's lock opens it for its price; the store's enchant button picks from the inventory what to enchant.
		Button(skill.m_Slots[1].m_LockObj, skill, "OpenSlot1");
		Button(skill.m_Slots[2].m_LockObj, skill, "OpenSlot2");
		Button(Child(skillGo, "Btn_Enchant"), skill, "OnClickEnchant");
		Button(skill.m_BookButton, skill, "OpenBookObj");
		Button(skill.m_ArtifactBuyButton, skill, "OpenItemBuy");
		UIInventoryArtifact artifacts = Carry<UIInventoryArtifact>(skill, "m_UIInventoryArtifact");
		artifacts.m_Item_Panel.AddComponent<UIGrid>();
		UI_ShopItem_SelectAritifact artifact = Carry<UI_ShopItem_SelectAritifact>(artifacts, "m_Item");
		artifact.gameObject.AddComponent<UISlot>();
		artifact.m_UI_ShopItem_BookInfo.gameObject.SetActive(false);
		Button(artifact.gameObject, artifact, "Open_Control_Panel");
		UI_ShopItem_Buy draw = Carry<UI_ShopItem_Buy>(skill, "m_UIItemBuy");
		// The draw is a panel of its own beside the mail, which a draw ticket's mail opens too.
		draw.transform.parent = ui.transform;
		draw.m_Normaleffect.AddComponent<Animation>();
		draw.m_RareEffect.AddComponent<Animation>();
		Button(draw.m_NormalItemBuyButton, draw, "NomalBuyItem");
		Button(draw.m_RareItemBuyButton, draw, "RareBuyItem");
		draw.m_UIBuyResult.gameObject.SetActive(false);
		// The drawn item's info panel, with its widgets.
		Object.DestroyImmediate(draw.m_UIBuyResult.m_Info_Panel.gameObject);
		draw.m_UIBuyResult.m_Info_Panel = Child(draw.m_UIBuyResult.gameObject, "ItemInfo", typeof(UI_ShopItem_BookInfo)).GetComponent<UI_ShopItem_BookInfo>();
		draw.m_UIBuyResult.m_Info_Panel.gameObject.SetActive(false);
		BackButton(draw.m_UIBuyResult.m_Info_Panel.gameObject);
		Button(Child(draw.m_UIBuyResult.gameObject, "Btn_Item"), draw.m_UIBuyResult, "OpenInfo");
		// Retry closes the result, which the next draw opens anew with its item.
		Closes(Button(Child(draw.m_UIBuyResult.gameObject, "Btn_Retry"), draw.m_UIBuyResult, "RetryBuy"), draw.m_UIBuyResult.gameObject);
		Button(Child(draw.gameObject, "Btn_GiftBuy"), draw, "GiftBuyItem");
		Object.DestroyImmediate(draw.m_UIBuyResult.m_UI_ShopItem_Buy.gameObject);
		draw.m_UIBuyResult.m_UI_ShopItem_Buy = draw;
		BackButton(draw.gameObject);
		// The artifact book, which the store and the draw open: a row for every artifact, whose tap shows its info.
		UI_ShopItem_BookList book = Carry<UI_ShopItem_BookList>(skill, "m_UIBookList");
		BackButton(book.gameObject);
		Object.DestroyImmediate(book.m_Info_Panel);
		book.m_Info_Panel = book.m_BookInfo.gameObject;
		book.m_Info_Panel.SetActive(false);
		BackButton(book.m_Info_Panel);
		UI_ShopItem_SelectAritifact bookRow = Carry<UI_ShopItem_SelectAritifact>(book, "m_Item");
		bookRow.gameObject.AddComponent<UISlot>();
		bookRow.m_UI_ShopItem_BookInfo.gameObject.SetActive(false);
		Button(bookRow.gameObject, bookRow, "OpenInfoPanel");
		Object.DestroyImmediate(draw.m_UIItemBookList);
		draw.m_UIItemBookList = book.gameObject;
		Button(Child(draw.gameObject, "Btn_Book"), draw, "OpenBookObj");
		MovePanel toMail = Child(draw.gameObject, "Btn_MailBack", typeof(MovePanel)).GetComponent<MovePanel>();
		toMail.m_NowPanel = draw.gameObject;
		toMail.m_BeforPanel = ui.m_UIPresent;
		skill.m_UIItemEnchant.gameObject.SetActive(false);
		// The enchant's wait, success and fail effects close after their time; the wait's close shows the result.
		foreach (GameObject shown in new[] { skill.m_UIItemEnchant.m_EnchantWait, skill.m_UIItemEnchant.m_EnchantSuccess, skill.m_UIItemEnchant.m_EnchantFail })
		{
			shown.SetActive(false);
			shown.AddComponent<AutoCloseUI>().m_fCloseTime = 2f;
		}
		UI_ShopItem_EnchantWait wait = skill.m_UIItemEnchant.m_EnchantWait.AddComponent<UI_ShopItem_EnchantWait>();
		Button(Child(skill.m_UIItemEnchant.gameObject, "Btn_Select"), skill.m_UIItemEnchant, "SelectArtifacts");
		Object.DestroyImmediate(wait.m_UI_ShopItem_Enchant.gameObject);
		wait.m_UI_ShopItem_Enchant = skill.m_UIItemEnchant;
		Button(skill.m_UIItemEnchant.m_NormalEnchantButton, skill.m_UIItemEnchant, "MoneyEnchant");
		Button(skill.m_UIItemEnchant.m_CashEnchantButton, skill.m_UIItemEnchant, "CashEnchant");
		BackButton(skill.m_UIItemEnchant.gameObject, skill.m_UIItemEnchant.m_ExitButton.gameObject);
		// The store's own panels, which its OnEnable closes but for the start panel (the draw stays beside the mail).
		foreach (GameObject panel in new[] { skill.m_UIInventoryMystique, skill.m_UIInventoryArtifact, skill.m_UIItemEnchant.gameObject, skill.m_UIBookList, skill.m_UIStartPanel })
			panel.transform.parent = anchor;

		UICashShop cash = ui.m_CashStore;
		UICashShopUnit unit = cash.m_Template.AddComponent<UICashShopUnit>();
		// The rows' package popup, shared by all (the limited offer's is the UIManager's), and their special popup, the shop's own.
		Object.DestroyImmediate(unit.m_PackagePopup.gameObject);
		unit.m_PackagePopup = Child(cash.gameObject, "PackagePopup", typeof(UICashPackagePopup)).GetComponent<UICashPackagePopup>();
		unit.m_PackagePopup.gameObject.SetActive(false);
		Object.DestroyImmediate(unit.m_SpecialPopup.gameObject);
		unit.m_SpecialPopup = Carry<UICashSpecialPopup>(cash, "m_SpecialPopup");
		foreach (MonoBehaviour popup in new MonoBehaviour[] { unit.m_PackagePopup, unit.m_SpecialPopup })
		{
			Button(Child(popup.gameObject, "Btn_Buy"), popup, "OnClickBuy");
			BackButton(popup.gameObject);
		}
		Object.DestroyImmediate(unit.m_Unit_Special.gameObject);
		unit.m_Unit_Special = Child(unit.m_Special, "Unit_Special", typeof(UICashShopUnit_Special)).GetComponent<UICashShopUnit_Special>();
		BackButton(cash.gameObject);
		// The tabs, in UICashShop.eType's order; a tap opens its list (Init sets the toggles themselves).
		string[] tabs = { "OpenCashShop_Money", "OpenCashShop_Noodles", "OpenCashShop_Cash", "OpenCashShop_Package", "OpenCashShop_Special" };
		System.Array.Resize(ref cash.m_Toggle, tabs.Length);
		for (int i = 0; i < tabs.Length; i++)
			Button(cash.m_Toggle[i].gameObject, ui, tabs[i]);
	}

	// A prefab the game clones, in place of the placeholder the field had: active, as a prefab is, so that its clones
	// are, but held under an inactive holder of its owner.
	static void Prefab<T>(Component owner, string field) where T : Component
	{
		FieldInfo info = owner.GetType().GetField(field);
		Object.DestroyImmediate((GameObject)info.GetValue(owner));
		GameObject holder = new GameObject(field.Substring(2));
		holder.SetActive(false);
		holder.transform.parent = owner.transform;
		GameObject go = new GameObject(field.Substring(2));
		go.transform.parent = holder.transform;
		go.AddComponent<T>();
		info.SetValue(owner, go);
	}

	// The run's roots, built ahead of the lobby's, so that each frame they start and update before
	// the lobby's scripts (the tutorial's steps follow GameManager's zone check within a frame).
	static GameManager BuildGame()
	{
		GameManager game = Root<GameManager>("GameManager");
		StreamManager stream = game.m_StreamManager;
		Object.DestroyImmediate(stream.m_Boss_Raid.gameObject);
		stream.m_Boss_Raid = null;
		game.m_InfinityTowerRewardPop.SetActive(false);
		Prefab<Enemy>(stream, "m_EnemyPrefab");
		Prefab<Ball>(stream, "m_BallObject");
		Prefab<InGameBoss>(stream, "m_Boss_RaidPrefab");
		Prefab<Weapon>(game, "m_WeaponObject");
		Prefab<Hat>(game, "m_HatObject");
		Root<InGameInput>("InGameInput");
		Root<SkillManager>("SkillManager");
		Root<FeverManager>("FeverManager");
		Root<SpecialAttackManager>("SpecialAttackManager");
		Root<RewardManager>("RewardManager");
		Root<BonusManager>("BonusManager");
		Root<BossManager>("BossManager");
		Root<BrawlController>("BrawlController");
		Root<DropObjManager>("DropObjManager");
		EffectManager effects = Root<EffectManager>("EffectManager");
		// The battle camera follows the hero and carries the screen effects, the retro film and storm rounds' off until their round.
		GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(FollowPlayer), typeof(WaveScaleEffect));
		camera.tag = "MainCamera";
		Object.DestroyImmediate(effects.m_RetroFilmEffect.gameObject);
		effects.m_RetroFilmEffect = camera.AddComponent<RetroFilmEffect>();
		effects.m_RetroFilmEffect.enabled = false;
		Object.DestroyImmediate(effects.m_StormEffect.gameObject);
		effects.m_StormEffect = camera.AddComponent<StormEffect>();
		effects.m_StormEffect.enabled = false;
		// The storm's rain is a particle effect in front (shown by the storm); gray mode is a camera that copies the frame through its gray material.
		effects.m_StormEffect.m_EffectRain.AddComponent<ParticleSystem>().gameObject.AddComponent<ParticleFor2D>().gameObject.SetActive(false);
		effects.m_GrayMode.SetActive(false);
		effects.m_GrayMode.AddComponent<CopyRenderTarget>().target = new RenderTexture();
		game.m_Hero.name = "Hero";
		// Slow motion zooms and shakes the battle camera.
		TimeScaleManager time = Root<TimeScaleManager>("TimeScaleManager");
		Object.DestroyImmediate(time.m_Camera.gameObject);
		time.m_Camera = camera.GetComponent<Camera>();
		// The One's backdrop carries the joker's swirling mask on its sprite's atlas.
		GameObject theOne = Root<BackgroundManager>("BackgroundManager").m_TheOne;
		theOne.AddComponent<UISprite>().atlas = theOne.AddComponent<UIAtlas>();
		theOne.GetComponent<UIAtlas>().spriteMaterial = new Material((Shader)null);
		theOne.AddComponent<JokerEffect>();
		Root<AutoPlayer>("AutoPlayer");
		Root<PVPManager>("PVPManager");
		Root<SoundManager>("SoundManager");
		if (Object.FindObjectOfType<StoreItemManager>() == null)
			Root<StoreItemManager>("StoreItemManager");

		UIUnitController unit = Root<UIUnitController>("UIUnitController");
		unit.m_Effect_Button_Click_Left.SetActive(false);
		unit.m_Effect_Button_Click_Right.SetActive(false);
		Carry<CheckTheOneFlick>(unit, "m_TheOne_Touch");
		Root<UIEffect>("UIEffect").m_Victory.SetActive(false);
		// The effect of a friend's continue closes by itself.
		GameObject friendEffect = Object.FindObjectOfType<UIEffect>().m_FriendContinue;
		friendEffect.SetActive(false);
		friendEffect.AddComponent<AutoCloseUI>().m_fCloseTime = 1.5f;
		Root<UIFlyIn>("UIFlyIn");
		Root<UITheOne>("UITheOne").m_TheOneArrow.AddComponent<ResetEffectBGM>();
		UIGuide_Smash smash = Root<UIGuide_Smash>("Guide_Smash");
		foreach (GameObject go in new[] { smash.m_TargetImg1, smash.m_TargetImg2, smash.m_TargetClickEffect }) go.SetActive(false);
		Button(smash.m_TargetImg1, smash, "ClickSmash");
		Root<Cheat>("Cheat");
		Root<UIScore>("UIScore");
		Root<UIInGame_SlotManager>("UIInGame_SlotManager");
		return game;
	}

	// The run's screens under the UIManager: the result with its buttons, the HUD in the in-game UI, the tower's popup.
	static void BuildGameUI(GameManager game, UIManager ui)
	{
		ui.m_UIResult.AddComponent<UIPanel_ResultControl>();
		Button(Child(ui.m_UIResult, "Btn_OK"), ui, "Result_OK");
		Button(Child(ui.m_UIResult, "Btn_Next"), ui, "NextStageStart");
		Button(Child(ui.m_UIResult, "Btn_Retry"), ui, "RetryStageStart");
		UIHUD hud = ui.m_InGame_HUD.GetComponent<UIHUD>();
		hud.m_LabelScore.transform.parent = Child(hud.gameObject, "Score").transform;
		hud.m_LabelMoney.transform.parent = Child(hud.gameObject, "Money").transform;
		hud.m_FeverBar.transform.parent = Child(hud.gameObject, "Fever/Gage").transform;
		hud.transform.parent = ui.m_InGameUI.transform;
		// The fever bar's spark is a particle drawn in front of the HUD.
		SetParticleSortingLayer spark = hud.m_FeverBarEffect.AddComponent<ParticleSystem>().gameObject.AddComponent<SetParticleSortingLayer>();
		spark.sortingLayerName = "Foreground";
		spark.sortingLayerNum = 1;
		// The speed round's clock swells on its animator, whose clip's events turn it red and white through the controller beside it.
		AnimationClip countSize = new AnimationClip { name = "UI_SM_CountSize", length = 0.5f };
		countSize.AddEvent(new AnimationEvent { functionName = "ChangeToRed", time = 0f });
		countSize.AddEvent(new AnimationEvent { functionName = "ChangeToWhite", time = 0.5f });
		hud.m_AnimatorSpeedMode.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { countSize } };
		SpeedModeTimeAniController clock = hud.m_AnimatorSpeedMode.gameObject.AddComponent<SpeedModeTimeAniController>();
		Object.DestroyImmediate(clock.uihud.gameObject);
		clock.uihud = hud;
		hud.gameObject.SetActive(true);
		BuildTowerGame(game);
	}

	// A tower run's floor reward popup with its OK button, and a round banner for every mode.
	static void BuildTowerGame(GameManager game)
	{
		Button(Child(game.m_InfinityTowerRewardPop, "Btn_RewardOk"), game.m_InfinityTowerRewardPop.AddComponent<UI_ShopItem_BuyResult>(), "InfinityResultPopOk");
		System.Array.Resize(ref Object.FindObjectOfType<UIEffect>().m_UIThrillSprite, System.Enum.GetValues(typeof(GameMode.eMode)).Length);
	}

	// The shader test screen: blood and fist effects (a fist with an Animator, and one played by the
	// SpriteAnimator instead; the blood's sprites sorted in front) whose sprites use the normal shaders,
	// and the mobile set to swap in.
	static void BuildShaderTest()
	{
		MobileShaderTest screen = Root<MobileShaderTest>("MobileShaderTest");
		foreach (GameObject effect in new[] { screen.m_blood, screen.m_fist, screen.m_fistNoAnimator })
			effect.AddComponent<SpriteRenderer>().sharedMaterial = new Material(screen.normal[0]);
		screen.m_fist.AddComponent<Animator>();
		screen.m_fistNoAnimator.AddComponent<SpriteAnimator>();
		screen.m_blood.AddComponent<SpriteOrder>();
	}
}
