/*
 * Pairs a player's owned item record with its static ItemInfo row and one Skill per ability key,
 * all built in the constructor from GameInfo.m_ItemTable and m_SkillTable, so those tables must be
 * loaded first. Queries walk the ability list or read the enchant price row for the item's current
 * level. LevelUp raises the stored level, saves the player data and pushes the new level into each
 * Skill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PathologicalGames;

public class Item
{
	/// <summary>
	/// Enum.Parse throws when itemType is not an eItemType name; ability keys are trimmed before
	/// the skill lookup, but the item index is used as stored.
	/// </summary>
	public Item(PlayerInfo.ItemUserInfo info)
	{
		m_UserInfo = info;
		m_Info = GameInfo.m_ItemTable[info.itemIndex];
		m_ItemType = (eItemType)Enum.Parse(typeof(eItemType), m_Info.itemType);
		
		string[] activeSkill = Util.SplitForParsing(m_Info.abiliity);
		foreach(string skill in activeSkill)
			m_AbilityList.Add(new Skill(GameInfo.m_SkillTable[skill.Trim()], info.level, info.itemIndex));
	}

	public eItemType m_ItemType;
	public PlayerInfo.ItemUserInfo m_UserInfo;
	public GameInfo.ItemInfo m_Info;
	public List<Skill> m_AbilityList = new List<Skill>();
	
	public bool IsFullEnchant
	{
		get
		{
			return m_UserInfo.IsFullEnchant;
		}
	}
	
	public bool IsHat { 
		get { return m_ItemType == eItemType.Artifact && !string.IsNullOrEmpty(m_Info.classType); }
	}
	
	public bool IsHaveType
	{
		get
		{
			// Only the first ability decides this; an item with no abilities throws
			// ArgumentOutOfRangeException.
			return m_AbilityList[0].ActiveType == Skill.eActiveType.Have;
		}
	}
	
	public string GetDesc(bool bNext = false)
	{
		bool first = true;
		string abilityDesc = string.Empty;
		foreach(Skill skill in m_AbilityList)
		{
			if(first) first = false;
			else abilityDesc += "\n";
			
			abilityDesc += skill.GetDesc(bNext);
		}
		return abilityDesc;
	}
	
	/// <summary>
	/// Returns the first positive remaining turn count, activeCount minus the Turn enchant at the
	/// current or next level. Example: activeCount 5 with enchant 2 returns 3 at once; if no skill
	/// is positive, the last computed value is returned, and 0 when there are no abilities.
	/// </summary>
	public int GetTurn(bool bNext = false)
	{
		int iTurn = 0;
		
		foreach(Skill skill in m_AbilityList)
		{
			iTurn = skill.Info.activeCount - (int)skill.GetEnchantValue(Skill.eEnchantType.Turn, bNext ? m_UserInfo.level + 1 : m_UserInfo.level);
			if(iTurn > 0)
				break;
		}
		return iTurn;
	}
	
	public float GetSkillValue(string target)
	{
		foreach(Skill skill in m_AbilityList)
		{
			if(skill.Info.target == target)
				return skill.Value1;
		}
		return 0f;
	}
	
	public Skill GetPassiveSkill(string target)
	{
		foreach(Skill skill in m_AbilityList)
		{
			if(skill.Info.target == target)
				return skill;
		}
		return null;
	}
	
	public Skill GetUnionSkill()
	{
		foreach(Skill skill in m_AbilityList)
		{
			if(skill.Info.action == "Union")
				return skill;
		}
		return null;
	}
	
	/// <summary>
	/// Row level - 1 means level 1 reads the first row; only artifact and mystique types have cash
	/// columns, so stance types log an error and return int.MaxValue.
	/// </summary>
	public int CashPrice {
		get {
			GameInfo.EnchantPriceInfo enchantPrice = GameInfo.m_EnchantPriceTable[m_UserInfo.level - 1];
			switch(m_Info.enchantPriceType)
			{
			case "ArtifactS": return enchantPrice.ArtifactSCash;
			case "ArtifactA": return enchantPrice.ArtifactACash;
			case "ArtifactB": return enchantPrice.ArtifactBCash;
			case "ArtifactC": return enchantPrice.ArtifactCCash;
				
			case "MystiqueS": return enchantPrice.MystiqueSCash;
			case "MystiqueA": return enchantPrice.MystiqueACash;
			case "MystiqueB": return enchantPrice.MystiqueBCash;
			case "MystiqueC": return enchantPrice.MystiqueCCash;
			}
			Debug.LogError("Invalid enchantPriceType");
			return int.MaxValue;
		}
	}
	
	/// <summary>
	/// Uses the same level - 1 row as CashPrice and covers stance, artifact and mystique types; any
	/// other type logs an error and returns int.MaxValue.
	/// </summary>
	public int EnchantPrice {
		get
		{
			GameInfo.EnchantPriceInfo enchantPrice = GameInfo.m_EnchantPriceTable[m_UserInfo.level - 1];
			switch(m_Info.enchantPriceType)
			{
			case "MantisL": return enchantPrice.MantisL;
			case "DrunkenL": return enchantPrice.DrunkenL;
			case "CraneL": return enchantPrice.CraneL;
			case "EagleL": return enchantPrice.EagleL;
			case "TigerL": return enchantPrice.TigerL;
			case "CapoeiraL": return enchantPrice.CapoeiraL;
			case "BajiQuanL": return enchantPrice.BajiQuanL;
			case "ArtifactS": return enchantPrice.ArtifactS;
			case "ArtifactA": return enchantPrice.ArtifactA;
			case "ArtifactB": return enchantPrice.ArtifactB;
			case "ArtifactC": return enchantPrice.ArtifactC;
				
			case "MystiqueS": return enchantPrice.MystiqueS;
			case "MystiqueA": return enchantPrice.MystiqueA;
			case "MystiqueB": return enchantPrice.MystiqueB;
			case "MystiqueC": return enchantPrice.MystiqueC;
			}
			Debug.LogError("Invalid enchantPriceType");
			return int.MaxValue;
		}
	}
	
	/// <summary>
	/// Saves right after incrementing, then updates each skill's level so later descriptions and
	/// enchant values use the new level; returns that new level.
	/// </summary>
	public int LevelUp()
	{
		m_UserInfo.level++;
		PlayerInfo.Save();
		
		foreach(Skill skill in m_AbilityList)
		{
			skill.Level = m_UserInfo.level;
		}
		return m_UserInfo.level;
	}
}
