// The stores: boosters before a run, stances, mystiques, artifacts and the cash shop, each bought
// through the store's own buttons and checked on the server's stored player.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// Answers the open two-button popup with OK and waits until the request it sends is answered.
	static void Confirm(System.Func<bool> answered)
	{
		UIManager.PopupDialog.OnClickOk();
		TestServer.Run(answered);
	}

	// Gives the player money and cash, on the server and in the client, as earned elsewhere.
	static void Give(TestServer server, int money, int cash)
	{
		server.Player["m_Money"] = money;
		server.Player["m_Cash"] = cash;
		PlayerInfo.Instance.m_Money = money;
		PlayerInfo.Instance.m_Cash = cash;
	}

	// Logs a new player in and waits for the game scene that the lobby loads behind it.
	static void Enter(TestServer server)
	{
		server.Login();
		TestServer.Run(() => UIManager.Instance.m_SceneLoad && StoreItemManager.Instance != null);
	}

	[Fact]
	public void BoosterBoughtAndStageStartedWithStaminaAndBoosterSpent()
	{
		using TestServer server = new TestServer();
		Enter(server);
		int stamina = (int)server.Player["m_Stamina"];
		Host.Execute("click Btn_Stage", System.IO.TextWriter.Null);
		Host.Execute("click m_StageButtons[0]", System.IO.TextWriter.Null);
		// The third toggle picks the revival booster (type 3), which Buy buys.
		Host.Execute("click m_BuyItemButton[2]", System.IO.TextWriter.Null);
		Host.Execute("click m_Lobby_GameStore/Btn_Buy", System.IO.TextWriter.Null);
		TestServer.Run(() => PlayerInfo.Instance.m_BoosterItemInventory.Count == 1);
		Assert.Equal(200, (int)server.Player["m_Money"]);
		Assert.Equal(3, (int)server.Player["m_BoosterItemInventory"][0]["instantItemID"]);
		Assert.Equal(1, (int)server.Player["m_BoosterItemInventory"][0]["amount"]);
		// The purchase's notice closes by its button, leaving the store open.
		Assert.Contains("Thank you for your purchase.", Host.Screen());
		Host.Execute("click m_Complete/Btn_Ok", System.IO.TextWriter.Null);
		Assert.False(UIManager.Instance.m_Complete.activeSelf);
		Assert.True(UIManager.Instance.m_Lobby_GameStore.activeSelf);
		Host.Execute("click m_Lobby_GameStore_StartButton", System.IO.TextWriter.Null);
		TestServer.Run(() => (int)server.Player["m_Stamina"] == stamina - 1);
		TestServer.Run(() => !UIManager.Instance.m_Lobby.activeSelf);
		Assert.Contains((int)StoreItemManager.eItemType.Revival, StoreItemManager.Instance.m_UseingItem.Cast<int>());
		Assert.Equal(0, (int)server.Player["m_BoosterItemInventory"][0]["amount"]);
		Assert.Equal(0, PlayerInfo.Instance.m_BoosterItemInventory[0].amount);
	}

	// A returning player's first login of a day: closing the attendance check shows the special offer,
	// which stays open.
	[Fact]
	public void SpecialOfferShowsAfterTheAttendanceAtLogin()
	{
		using TestServer server = new TestServer();
		Enter(server);
		server.Player["m_TutorialState"] = 4;
		((System.Collections.IDictionary)server.Server.Store.Section("attendDays")).Clear();
		Enter(server);
		Assert.True(UIManager.Instance.m_AttendCheck.gameObject.activeSelf);
		UIManager.Instance.m_AttendCheck.gameObject.SetActive(false);
		Engine.Step();
		Assert.True(UIManager.Instance.m_SpecialPopup.activeSelf);
	}

	static UIStance Stance(string name)
	{
		UIManager.Instance.m_Lobby_Stance.SetActive(true);
		Engine.Step();
		return Object.FindObjectsOfType<UIStance>().First(x => x.m_LabelName.text == Locale.Get(name));
	}

	[Fact]
	public void StanceBoughtEquippedAndUpgraded()
	{
		using TestServer server = new TestServer();
		Enter(server);
		PlayerInfo.Instance.m_Cash = 100;
		UIStance drunken = Stance("Drunken Fist");
		drunken.BuyStance();
		Confirm(() => UIManager.PopupDialog.m_OneBtn.activeSelf);
		Assert.Equal("Not enough jade.", UIManager.PopupDialog.m_LabelText.text);
		Assert.Equal(1, server.Player["m_StanceInfos"].Count);
		UIManager.PopupDialog.OnClickOk();
		Give(server, 5000, 100);
		drunken.BuyStance();
		Confirm(() => PlayerInfo.Instance.IsBoughtStance("2"));
		Assert.Equal(70, (int)server.Player["m_Cash"]);
		Assert.Equal(Locale.Get("FistBuySuccess", Locale.Get("Drunken Fist")), UIManager.PopupDialog.m_LabelText.text);
		UIManager.PopupDialog.OnClickOk();
		drunken.EquipStance();
		TestServer.Run(() => PlayerInfo.Instance.m_EquipedStance == "2");
		Assert.Equal("2", (string)server.Player["m_EquipedStance"]);
		UIManager.PopupDialog.OnClickOk();
		drunken.fistEnchantPlusButtonGo.SendMessage("OnClick");
		UIManager.PopupItemInfo.OnClickEnchant();
		Confirm(() => ItemManager.m_Stances["2"].m_UserInfo.level == 2);
		Assert.Equal(5000 - 1200, (int)server.Player["m_Money"]);
		Assert.Equal(2, (int)server.Player["m_StanceInfos"][1]["level"]);
		// The back key closes the info popup, not the stance store beneath it.
		UIManager.PopupDialog.OnClickOk();
		Host.Execute("key Escape", System.IO.TextWriter.Null);
		Assert.False(UIManager.PopupItemInfo.gameObject.activeSelf);
		Assert.True(UIManager.Instance.m_Lobby_Stance.activeSelf);
	}

	[Fact]
	public void MystiqueBoughtAndEquipped()
	{
		using TestServer server = new TestServer();
		Enter(server);
		UIManager.Instance.UISet_MystiqueStore();
		UI_SkillStore.Instance.OpenInventory_Change1();
		Engine.Step();
		UISlotMystique slot = Object.FindObjectsOfType<UISlotMystique>().First(x => x.m_Item.m_Info.index == "100");
		slot.OnClickBuy();
		Confirm(() => PlayerInfo.Instance.m_MystiqueInfos.Count == 1);
		Assert.Equal(0, (int)server.Player["m_Money"]);
		// A skill on sale, still locked by level, is bought for the jade its reduced price shows.
		Give(server, 0, 95);
		UISlotMystique sale = Object.FindObjectsOfType<UISlotMystique>().First(x => x.m_Item.m_Info.index == "104");
		Assert.Equal("90", sale.m_LabelPrice.text);
		sale.OnClickBuy();
		Confirm(() => PlayerInfo.Instance.m_MystiqueInfos.Count == 2);
		Assert.Equal(5, (int)server.Player["m_Cash"]);
		// Chosen from the enchant button (slot number 3), the equip goes to a slot not open, and is refused.
		UI_SkillStore.Instance.OnClickEnchant();
		slot.OnClickEquip();
		TestServer.Run(() => UIManager.PopupDialog.m_LabelText.text == "That slot is not open.");
		Assert.Equal(0, server.Player["m_EquipedMystiques"].Count);
		UI_SkillStore.Instance.OpenInventory_Change1();
		slot.OnClickEquip();
		TestServer.Run(() => PlayerInfo.Instance.m_EquipedMystiques.Count == 1);
		Assert.Equal((int)server.Player["m_MystiqueInfos"][0]["id"], (int)server.Player["m_EquipedMystiques"][0]);
		Assert.Equal(0, (int)server.Player["m_EquipedMystiquesSlot"][0]);
		// The equipped slot's enchant button enchants it.
		Give(server, 1000, 0);
		UI_SkillStore.Instance.m_Slots[0].m_SubInfo.OnClickEnchant();
		UI_SkillStore.Instance.m_UIItemEnchant.MoneyEnchant();
		Confirm(() => (int)server.Player["m_MystiqueInfos"][0]["level"] == 2);
		Assert.Equal(1000 - 120, (int)server.Player["m_Money"]);
		// The back key closes the inventory, not the store, and the artifact store opens without it.
		UI_SkillStore.Instance.OpenInventory_Change1();
		Host.Execute("key Escape", System.IO.TextWriter.Null);
		Assert.False(UI_SkillStore.Instance.m_UIInventoryMystique.activeSelf);
		UIManager.Instance.UISet_ArtifactStore();
		Assert.False(UI_SkillStore.Instance.m_UIInventoryMystique.activeSelf);
		// Nor is it left open by the store's own back button.
		Host.Execute("click Btn_Mystique", System.IO.TextWriter.Null);
		Host.Execute("click Panel_SkillStore/m_Slots[0]", System.IO.TextWriter.Null);
		Assert.True(UI_SkillStore.Instance.m_UIInventoryMystique.activeSelf);
		Host.Execute("click Panel_SkillStore/Btn_Back", System.IO.TextWriter.Null);
		Host.Execute("click Btn_Artifact", System.IO.TextWriter.Null);
		Assert.False(UI_SkillStore.Instance.m_UIInventoryMystique.activeSelf);
	}

	[Fact]
	public void ArtifactDrawnAtTheDiscountDayPriceEnchantedAndSold()
	{
		using TestServer server = new TestServer();
		Enter(server);
		Give(server, 10000, 10);
		// Today made the draw discount day, with the factor the sheet gives that day.
		var days = (DaliyEventManager.eDaliyEventType[])typeof(DaliyEventManager).GetField("m_DayEvents", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		object factor = typeof(Config).GetField("daliyEventFactor" + (System.DayOfWeek)System.Array.IndexOf(days, DaliyEventManager.eDaliyEventType.DrawPriceDown)).GetValue(Config.Instance);
		// The table is static readonly, which a boot's reset doesn't renew: it is put back at the end.
		DaliyEventManager.eDaliyEventType today = days[(int)System.DateTime.Now.DayOfWeek];
		days[(int)System.DateTime.Now.DayOfWeek] = DaliyEventManager.eDaliyEventType.DrawPriceDown;
		try
		{
			typeof(Config).GetField("daliyEventFactor" + System.DateTime.Now.DayOfWeek).SetValue(Config.Instance, factor);
			UIManager.Instance.UISet_ArtifactStore();
			Host.Execute("click Panel_SkillStore/m_ArtifactBuyButton", System.IO.TextWriter.Null);
			Engine.Step();
			// A draw the server refuses (the gold was spent elsewhere) leaves no wait behind: the next result shows after its own box.
			server.Player["m_Money"] = 0;
			UI_ShopItem_Buy.Instance.NomalBuyItem();
			Confirm(() => UIManager.PopupDialog.m_OneBtn.activeSelf);
			Assert.Equal("Not enough gold.", UIManager.PopupDialog.m_LabelText.text);
			UIManager.PopupDialog.OnClickOk();
			Engine.Run(3f);
			server.Player["m_Money"] = 10000;
			UI_ShopItem_Buy.Instance.NomalBuyItem();
			Confirm(() => PlayerInfo.Instance.m_ArtifactInfos.Count == 1);
			Engine.Run(2.5f);
			Assert.False(UI_ShopItem_Buy.Instance.m_UIBuyResult.gameObject.activeSelf);
			int money = (int)server.Player["m_Money"];
			Assert.InRange(money, 8001, 9999);
			Item item = ItemManager.m_Artifacts.Values.First();
			UI_ShopItem_BuyResult result = UI_ShopItem_Buy.Instance.m_UIBuyResult;
			TestServer.Run(() => result.gameObject.activeSelf);
			Host.Execute("click Btn_Item", System.IO.TextWriter.Null);
			Assert.Equal(Locale.Get(item.m_Info.name), result.m_Info_Panel.m_LabelName.text);
			// The artifact book lists every artifact; the drawn one's info shows it owned.
			Host.Execute("click Panel_SkillStore/m_BookButton", System.IO.TextWriter.Null);
			Assert.Equal(GameInfo.m_ArtifactList.Count, UI_ShopItem_BookList.Instance.m_Grid.transform.childCount);
			Object.FindObjectsOfType<UI_ShopItem_SelectAritifact>().First(x => x.m_ItemInfo == item.m_Info).OpenInfoPanel();
			Assert.Equal(Locale.Get("보유중"), UI_ShopItem_BookList.Instance.m_BookInfo.m_LabelEquip.text);
			UI_ShopItem_BookList.Instance.gameObject.SetActive(false);
			UI_SkillStore.Instance.OnClickEnchant();
			Engine.Step();
			Object.FindObjectsOfType<UI_ShopItem_SelectAritifact>().First(x => x.m_Item != null).Open_Control_Panel();
			UIManager.PopupItemInfo.OnClickEnchant();
			UI_SkillStore.Instance.m_UIInventoryArtifact.SetActive(false);
			UI_ShopItem_Enchant enchant = UI_SkillStore.Instance.m_UIItemEnchant;
			// An enchant the server refuses counts toward no mission, and leaves the panel free to leave and enchant again.
			server.Player["m_Money"] = 0;
			enchant.MoneyEnchant();
			Confirm(() => UIManager.PopupDialog.m_OneBtn.activeSelf);
			Assert.Equal("Not enough gold.", UIManager.PopupDialog.m_LabelText.text);
			UIManager.PopupDialog.OnClickOk();
			TestServer.Run(() => enchant.m_ExitButton.enabled && enchant.IsPossibility());
			Assert.Equal(0, MissionManager.Instance.m_MissionList.Find(x => x.m_Info.missionType2 == "Enchant").m_Count);
			server.Player["m_Money"] = money;
			enchant.MoneyEnchant();
			Confirm(() => (int)server.Player["m_Money"] == money - item.EnchantPrice);
			// The result shows after the wait, and once it closes a second enchant runs.
			TestServer.Run(() => enchant.m_EnchantSuccess.activeSelf || enchant.m_EnchantFail.activeSelf);
			Assert.Equal(enchant.m_EnchantSuccess.activeSelf ? 2 : 1, (int)server.Player["m_ArtifactInfos"][0]["level"]);
			Assert.True(enchant.m_ExitButton.enabled);
			TestServer.Run(enchant.IsPossibility);
			money = (int)server.Player["m_Money"];
			enchant.MoneyEnchant();
			Confirm(() => (int)server.Player["m_Money"] < money);
			TestServer.Run(enchant.IsPossibility);
			// Enchanted from the last level (as raised elsewhere), the upgrade that makes it full counts the full enchant's mission.
			Give(server, 200000, 10);
			server.Player["m_ArtifactInfos"][0]["level"] = PlayerInfo.Instance.m_ArtifactInfos[0].level = GameInfo.m_EnchantPriceTable.Length;
			ItemManager.CreateInven();
			enchant.SetItem(ItemManager.m_Artifacts.Values.First());
			for (int i = 0; i < 30 && !ItemManager.m_Artifacts.Values.First().IsFullEnchant; i++)
			{
				money = (int)server.Player["m_Money"];
				enchant.MoneyEnchant();
				Confirm(() => (int)server.Player["m_Money"] < money);
				TestServer.Run(enchant.IsPossibility);
			}
			Assert.True(MissionManager.Instance.m_MissionList.Find(x => x.m_Info.missionType2 == "EnchantFull").m_bSuccess);
			money = (int)server.Player["m_Money"];
			Host.Execute("click Panel_SkillStore/m_Slots[0]", System.IO.TextWriter.Null);
			Object.FindObjectsOfType<UI_ShopItem_SelectAritifact>().First(x => x.m_Item != null).Open_Control_Panel();
			Host.Execute("click m_ItemPopup/m_BtnSell", System.IO.TextWriter.Null);
			Confirm(() => PlayerInfo.Instance.m_ArtifactInfos.Count == 0);
			Assert.Equal(money + item.m_Info.sellPrice, (int)server.Player["m_Money"]);
			Assert.Equal(0, server.Player["m_ArtifactInfos"].Count);
			// A retry closes the result, which opens again with the item the server added.
			Host.Execute("click Btn_Retry", System.IO.TextWriter.Null);
			Assert.False(result.gameObject.activeSelf);
			Confirm(() => PlayerInfo.Instance.m_ArtifactInfos.Count == 1);
			TestServer.Run(() => result.gameObject.activeSelf);
			Assert.Equal(Locale.Get(ItemManager.m_Artifacts.Values.First().m_Info.name), result.m_ItemName.text);
		}
		finally
		{
			days[(int)System.DateTime.Now.DayOfWeek] = today;
		}
	}

	[Fact]
	public void CashShopSellsGoldForJadeAndItsInAppPurchaseIsAnsweredUnpaid()
	{
		using TestServer server = new TestServer();
		Enter(server);
		// The limited offer that fits a new player opens at login. Its close asks first: the notice's cancel goes back to it, its OK
		// leaves it on its icon with the countdown started on the server, and a tap on the icon opens it again.
		GameObject offer = UIManager.Instance.m_PackgePopup;
		Assert.True(offer.activeSelf);
		Assert.Contains("Rookie Pack", Host.Screen());
		LobbyTests.Click("m_PackgePopup/Btn_Close");
		LobbyTests.Click("m_LimitCloseNotice/Btn_Cancel");
		Assert.True(offer.activeSelf);
		LobbyTests.Click("m_PackgePopup/Btn_Close");
		LobbyTests.Click("m_LimitCloseNotice/Btn_Ok");
		TestServer.Run(() => server.Server.Store.Section("limitPackageEnds").ContainsKey(PlayerInfo.Instance.m_PlayerID + "/21"));
		Assert.False(offer.activeSelf);
		LobbyTests.Click("m_LimitPackageIcon");
		Assert.True(offer.activeSelf);
		LobbyTests.Click("m_PackgePopup/Btn_Close");
		LobbyTests.Click("m_LimitCloseNotice/Btn_Ok");
		LobbyTests.Click("Btn_GoldShop");
		Object.FindObjectsOfType<UICashShopUnit>().First(x => x.m_LabelName.text == Locale.Get("Gold") + "5000").OnClick();
		Confirm(() => PlayerInfo.Instance.m_Money == 6000);
		Assert.Equal(0, (int)server.Player["m_Cash"]);
		UIManager.PopupDialog.OnClickOk();
		LobbyTests.Click("m_Toggle[2]");
		Object.FindObjectsOfType<UICashShopUnit>().First(x => x.m_LabelName.text == Locale.Get("Jade") + "100").OnClick();
		Assert.Equal(Locale.Get("~PurchaseFailed"), UIManager.PopupDialog.m_LabelText.text);
		Engine.Run(1f);
		Assert.Equal(0, (int)server.Player["m_Cash"]);
		Assert.Equal(0, PlayerInfo.Instance.m_Cash);
		UIManager.PopupDialog.OnClickOk();
		// A package row opens the rows' own popup, with no limited-offer notice: its back button closes it, its Buy goes to billing too.
		LobbyTests.Click("m_Toggle[3]");
		UICashShopUnit starter = Object.FindObjectsOfType<UICashShopUnit>().First(x => x.m_LabelName.text == "Starter Pack");
		starter.OnClick();
		Assert.DoesNotContain(Locale.Get("LimitedPackageNotice1"), Host.Screen());
		LobbyTests.Click("PackagePopup/Btn_Back");
		Assert.False(UIManager.Instance.m_LimitCloseNotice.activeSelf);
		starter.OnClick();
		LobbyTests.Click("PackagePopup/Btn_Buy");
		Assert.Equal(Locale.Get("~PurchaseFailed"), UIManager.PopupDialog.m_LabelText.text);
		UIManager.PopupDialog.OnClickOk();
		// A special row opens the shop's special popup with its name and price, whose Buy goes to billing.
		LobbyTests.Click("m_Toggle[4]");
		Object.FindObjectsOfType<UICashShopUnit>().First(x => x.m_Unit_Special.m_LabelName.text == "Monthly Pass").OnClick();
		Assert.Contains("Jade every day for 30 days", Host.Screen());
		Assert.Contains("5,500", Host.Screen());
		UIManager.PopupDialog.m_LabelText.text = "";
		LobbyTests.Click("m_SpecialPopup/Btn_Buy");
		Assert.Equal(Locale.Get("~PurchaseFailed"), UIManager.PopupDialog.m_LabelText.text);
	}
}
