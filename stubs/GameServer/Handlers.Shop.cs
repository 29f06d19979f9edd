// The game server stand-in's store requests: stances, mystiques, artifacts, boosters and the cash
// shop. Prices come from the data sheets; a purchase spends them from the stored player or is
// refused when the money is short.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	static partial class Handlers
	{
		static readonly Random s_Random = new Random();

		public static void BuyStance(Request r)
		{
			string index = (string)r.Body["itemIndex"];
			string classType = Row(r, "Item", "index", index)["classType"];
			if (Buy(r, Row(r, "StancePrice", "type", classType), true))
				AddItem(r, "m_StanceInfos", index);
			r.Changed("m_Money", "m_Cash", "m_StanceInfos");
		}

		public static void EquipStance(Request r)
		{
			r.Player["m_EquipedStance"] = (string)Item(r, "m_StanceInfos", Int(r.Body["id"]))["itemIndex"];
			r.Changed("m_EquipedStance");
		}

		public static void UpgradeStance(Request r)
		{
			JsonData item = Item(r, "m_StanceInfos", Int(r.Body["index"]));
			if (Pay(r, "Money", int.Parse(Enchant(r, item)[Row(r, "Item", "index", (string)item["itemIndex"])["enchantPriceType"]])))
				item["level"] = Int(item["level"]) + 1;
			r.Changed("m_Money", "m_StanceInfos");
		}

		public static void BuyMysticque(Request r)
		{
			string index = (string)r.Body["itemIndex"];
			if (Buy(r, Sheet(r, "StancePrice").First(x => x["type"] == "Mystique" && x["index"] == index), false))
			{
				AddItem(r, "m_MystiqueInfos", index);
				CountMissions(r, "Shop", "Buy", "Mystique", 1);
			}
			r.Changed("m_Money", "m_Cash", "m_MystiqueInfos");
		}

		public static void BuyMysticqueSlot(Request r)
		{
			BuySlot(r, "MystiqueSlot", "m_MystiqueSlot");
		}

		public static void BuyArtifactSlot(Request r)
		{
			BuySlot(r, "ArtifactSlot", "m_ArtifactSlot");
		}

		public static void EquipMyticqe(Request r)
		{
			Equip(r, "m_EquipedMystiques", "m_EquipedMystiquesSlot", "m_MystiqueSlot");
		}

		public static void EquipArtifact(Request r)
		{
			Equip(r, "m_EquipedArtifacts", "m_EquipedArtifactsSlot", "m_ArtifactSlot");
		}

		public static void UpgradeMyticqe(Request r)
		{
			Upgrade(r, "m_MystiqueInfos");
		}

		public static void UpgradeArtifact(Request r)
		{
			Upgrade(r, "m_ArtifactInfos");
		}

		// Grade 1 is the normal draw (a coupon, or money), 2 the rare one (a high coupon, or cash),
		// 10 the one bought with present points; a draw straight after the last one costs 20% less.
		public static void BuyArtifact(Request r)
		{
			int grade = Int(r.Body["grade"]);
			float discount = (float)Num(r.Body["discount"]);
			JsonData lastBuy = r.Store.Section("lastBuyID");
			string player = r.Player["m_PlayerID"].ToString();
			if (Int(r.Body["buyID"]) != 0 && lastBuy.ContainsKey(player) && Int(r.Body["buyID"]) == Int(lastBuy[player]))
				discount -= 0.2f;
			bool paid;
			if (grade == 10)
				paid = Spend(r, "m_lotteryPoint", int.Parse((string)r.Store.StartConfig["usePresentPoint"]), "Not enough present points.");
			else if (grade == 1)
				paid = Field(r, "m_lotteryCoupon") > 0 ? Spend(r, "m_lotteryCoupon", 1, "") : Pay(r, "Money", (int)(int.Parse((string)r.Store.StartConfig["normalArtifactBuyPrice"]) * discount));
			else
				paid = Field(r, "m_lotteryHighCoupon") > 0 ? Spend(r, "m_lotteryHighCoupon", 1, "") : Pay(r, "Cash", (int)(int.Parse((string)r.Store.StartConfig["rareArtifactBuyPrice"]) * discount));
			if (paid)
			{
				JsonData item = DrawArtifact(r, grade);
				lastBuy[player] = item["id"];
				r.Reply["buyID"] = item["id"];
				r.Reply["itemID"] = item["id"];
				r.Reply["itemOriginalID"] = int.Parse((string)item["itemIndex"]);
				CountMissions(r, "Shop", "Buy", "Artifact", 1);
			}
			r.Changed(new[] { "m_Money", "m_Cash", "m_lotteryPoint", "m_lotteryCoupon", "m_lotteryHighCoupon", "m_ArtifactInfos" }.Where(r.Player.ContainsKey).ToArray());
		}

		// An artifact of the Gambling sheet drawn by the rows' rates (any draw but the normal one, grade 1,
		// leaves out grade C) and added to the player.
		static JsonData DrawArtifact(Request r, int grade)
		{
			List<Dictionary<string, string>> rows = Sheet(r, "Gambling").Where(x => x["groupID"] == "Artifact" && x["type"] == "Artifact"
				&& (grade == 1 || Row(r, "Item", "index", x["itemIndex"])["grade"] != "C")).ToList();
			int roll = s_Random.Next(rows.Sum(x => int.Parse(x["rate"])));
			return AddItem(r, "m_ArtifactInfos", rows.First(x => (roll -= int.Parse(x["rate"])) < 0)["itemIndex"]);
		}

		public static void SellArtifact(Request r)
		{
			JsonData item = Item(r, "m_ArtifactInfos", Int(r.Body["id"]));
			if (r.Player["m_EquipedArtifacts"].Cast<JsonData>().Any(x => Int(x) == Int(item["id"])))
				r.Fail(-1, "An equipped artifact can't be sold.");
			else
			{
				((IList)r.Player["m_ArtifactInfos"]).RemoveAt(r.Player["m_ArtifactInfos"].Cast<JsonData>().ToList().IndexOf(item));
				r.Player["m_Money"] = Field(r, "m_Money") + int.Parse(Row(r, "Item", "index", (string)item["itemIndex"])["sellPrice"]);
			}
			r.Changed("m_Money", "m_ArtifactInfos");
		}

		// A booster of kind 0 is the random one: it holds the kind it drew in randomItemID.
		public static void BuyBooster(Request r)
		{
			int id = Int(r.Body["itemID"]);
			if (Pay(r, "Money", int.Parse(Row(r, "ScoreItem", "index", id.ToString())["price"])))
			{
				JsonData booster = r.Player["m_BoosterItemInventory"].Cast<JsonData>().FirstOrDefault(x => Int(x["instantItemID"]) == id);
				if (booster == null)
				{
					booster = JsonMapper.ToObject("{\"amount\":0,\"randomItemID\":0}");
					booster["instantItemID"] = id;
					r.Player["m_BoosterItemInventory"].Add(booster);
				}
				if (id == 0)
					booster["randomItemID"] = s_Random.Next(1, 7);
				else
					booster["amount"] = Int(booster["amount"]) + 1;
			}
			r.Changed("m_Money", "m_BoosterItemInventory");
		}

		// Gold and noodles from the shop, paid in jade (cash); or what a purchase made through the
		// store's billing delivers: jade, or a package's jade, gold and noodles.
		public static void BuyShopItem(Request r)
		{
			if (r.Body.ContainsKey("productID"))
			{
				Dictionary<string, string> product = Row(r, "SalesItem", "productID", (string)r.Body["productID"]);
				string[] parts = product["productType"] == "Package" ? product["amount"].Split(',') : new[] { "Cash " + (int.Parse(product["amount"]) + int.Parse(product["moreAmount"])) };
				foreach (string[] part in parts.Select(x => x.Split(' ')).Where(x => x[0] == "Cash" || x[0] == "Money" || x[0] == "Stamina"))
					r.Player["m_" + part[0]] = Field(r, "m_" + part[0]) + int.Parse(part[1]);
				r.Changed("m_Cash", "m_Money", "m_Stamina");
				return;
			}
			Dictionary<string, string> row = Row(r, "SalesItem", "itemID", r.Body["itemID"].ToString());
			string field = row["productType"] == "Stamina" ? "m_Stamina" : "m_Money";
			if (Pay(r, "Cash", int.Parse(row["price"])))
				r.Player[field] = Field(r, field) + int.Parse(row["amount"]) + int.Parse(row["moreAmount"]);
			r.Changed("m_Cash", field);
		}

		// Starts (or restarts) a limited package's offer time and answers the seconds left.
		public static void LimitPackageItemTimeUpdate(Request r)
		{
			string index = r.Body["packageIndex"].ToString();
			JsonData ends = r.Store.Section("limitPackageEnds");
			string key = r.Player["m_PlayerID"] + "/" + index;
			if (!ends.ContainsKey(key))
				ends[key] = DateTime.UtcNow.AddSeconds(int.Parse(Row(r, "LimitedPackageInfo", "ItemID", index)["TimeLimit"])).ToString("o");
			r.Reply["remainSeconds"] = Math.Max(0, (int)(DateTime.Parse((string)ends[key]).ToUniversalTime() - DateTime.UtcNow).TotalSeconds);
		}

		static void BuySlot(Request r, string type, string field)
		{
			Dictionary<string, string> price = Sheet(r, "StancePrice").First(x => x["type"] == type && x["index"] == (Field(r, field) + 1).ToString());
			if (Buy(r, price, false))
				r.Player[field] = Field(r, field) + 1;
			r.Changed("m_Money", "m_Cash", field);
		}

		// Puts item id into slot (1-based), taking it out of any other slot and whatever was there;
		// a slot past the opened ones (opened) is refused.
		static void Equip(Request r, string ids, string slots, string opened)
		{
			int id = Int(r.Body["id"]), slot = Int(r.Body["slot"]) - 1;
			if (slot >= Field(r, opened))
			{
				r.Fail(-1, "That slot is not open.");
				return;
			}
			JsonData newIds = new JsonData(), newSlots = new JsonData();
			newIds.SetJsonType(JsonType.Array);
			newSlots.SetJsonType(JsonType.Array);
			for (int i = 0; i < r.Player[ids].Count; i++)
			{
				if (Int(r.Player[ids][i]) == id || Int(r.Player[slots][i]) == slot)
					continue;
				newIds.Add(Int(r.Player[ids][i]));
				newSlots.Add(Int(r.Player[slots][i]));
			}
			newIds.Add(id);
			newSlots.Add(slot);
			r.Player[ids] = newIds;
			r.Player[slots] = newSlots;
			r.Changed(ids, slots);
		}

		// priceType 1 pays money, 2 cash; the try succeeds at the sheet's rate times enchantFactor.
		static void Upgrade(Request r, string list)
		{
			JsonData item = Item(r, list, Int(r.Body["id"]));
			string type = Row(r, "Item", "index", (string)item["itemIndex"])["enchantPriceType"];
			Dictionary<string, string> enchant = Enchant(r, item);
			bool cash = Int(r.Body["priceType"]) == 2;
			if (Pay(r, cash ? "Cash" : "Money", int.Parse(enchant[cash ? type + "Cash" : type])))
			{
				bool up = s_Random.Next(100) < double.Parse(enchant[type + "Rate"]) * Num(r.Body["enchantFactor"]);
				if (up)
					item["level"] = Int(item["level"]) + 1;
				r.Reply["upgrade"] = up ? 1 : 0;
				string itemType = Row(r, "Item", "index", (string)item["itemIndex"])["itemType"];
				CountMissions(r, "Shop", "Enchant", itemType, 1);
				if (Int(item["level"]) > Sheet(r, "EnchantPrice").Count)
					CountMissions(r, "Shop", "EnchantFull", itemType, 1);
			}
			r.Changed("m_Money", "m_Cash", list);
		}

		static Dictionary<string, string> Enchant(Request r, JsonData item)
		{
			return Sheet(r, "EnchantPrice")[Int(item["level"]) - 1];
		}

		// A price row of StancePrice: the limit price until the player reaches limitValue (unless
		// limitType is None), then the buy price, less saleFactor percent.
		static bool Buy(Request r, Dictionary<string, string> price, bool noneLimit)
		{
			bool open = noneLimit && price["limitType"] == "None" || Field(r, "m_Level") >= int.Parse(price["limitValue"]);
			int value = int.Parse(open ? price["buyValue"] : price["limitBuyValue"]);
			return Pay(r, open ? price["buyType"] : price["limitBuyType"], (int)((1f - float.Parse(price["saleFactor"]) / 100f) * value));
		}

		static bool Pay(Request r, string type, int price)
		{
			return type == "Cash" ? Spend(r, "m_Cash", price, "Not enough jade.") : Spend(r, "m_Money", price, "Not enough gold.");
		}

		static bool Spend(Request r, string field, int amount, string message)
		{
			if (Field(r, field) < amount)
			{
				r.Fail(NOT_ENOUGH, message);
				return false;
			}
			r.Player[field] = Field(r, field) - amount;
			return true;
		}

		static JsonData AddItem(Request r, string list, string index)
		{
			int id = new[] { "m_StanceInfos", "m_MystiqueInfos", "m_ArtifactInfos" }.SelectMany(l => r.Player[l].Cast<JsonData>()).Max(x => (int?)Int(x["id"])) ?? 0;
			JsonData item = JsonMapper.ToObject("{\"level\":1,\"trainValue\":0}");
			item["id"] = id + 1;
			item["itemIndex"] = index;
			r.Player[list].Add(item);
			return item;
		}

		static JsonData Item(Request r, string list, int id)
		{
			return r.Player[list].Cast<JsonData>().First(x => Int(x["id"]) == id);
		}

		static int Field(Request r, string field)
		{
			return r.Player.ContainsKey(field) ? Int(r.Player[field]) : 0;
		}

		static int Int(JsonData d)
		{
			return (int)Num(d);
		}

		static double Num(JsonData d)
		{
			return d.IsInt ? (int)d : d.IsLong ? (long)d : d.IsDouble ? (double)d : double.Parse(d.ToString());
		}

		static Dictionary<string, string> Row(Request r, string sheet, string column, string value)
		{
			return Sheet(r, sheet).First(x => x[column] == value);
		}

		// The rows of a data sheet, each by its column names.
		static List<Dictionary<string, string>> Sheet(Request r, string name)
		{
			string dir = r.Server.m_DataDir;
			List<string[]> lines = File.ReadAllLines(Path.Combine(dir, name + ".csv")).Select(Cells).ToList();
			return lines.Skip(1).Select(cells => lines[0].Select((column, i) => new { column, i }).ToDictionary(x => x.column, x => cells[x.i])).ToList();
		}

		static string[] Cells(string line)
		{
			List<string> cells = new List<string>();
			string cell = "";
			bool quoted = false;
			foreach (char c in line)
			{
				if (c == '"')
					quoted = !quoted;
				else if (c == ',' && !quoted)
				{
					cells.Add(cell);
					cell = "";
				}
				else
					cell += c;
			}
			cells.Add(cell);
			return cells.ToArray();
		}
	}
}
