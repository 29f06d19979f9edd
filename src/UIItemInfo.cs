/*
 * Shows the detail popup for a single item and runs its sell, equip and enchant actions. Refresh
 * works out ownership and enchant-mode flags, shows the matching buttons and panel, then fills in
 * either stance (fist) stats or skill-card details. Enchant-mode refreshes of a stance cache the
 * price that FistEnchant later checks. The action handlers guard their preconditions with
 * one-button popups, then call PlayerInfo with callbacks. On success they refresh the lobby, the
 * store or the inventory panels and close this popup.
 */
using UnityEngine;

public class UIItemInfo : MonoBehaviour
{
    public enum eState
    {
        Equip,
        Enchant
    }

    public GameObject m_HaveMark;
    public UILabel m_LabelName;
    public GameObject m_FistInfos;
    public UISprite m_SpriteFistIcon;
    public UISprite m_SpriteFistSimbol;
    public UILabel m_LabelHP;
    public UILabel m_LabelNextHP;
    public UILabel m_LabelDef;
    public UILabel m_LabelNextDef;
    public GameObject m_FistUnionEffect;
    public UILabel m_LabelUnionEffect;
    public GameObject m_SkillInfos;
    public UISprite m_SpriteFrame;
    public UISprite m_SpriteGrade;
    public UISprite m_SpriteIcon;
    public UILabel m_LabelEnchant;
    public UILabel m_LabelGrade;
    public UILabel m_LabelActiveCount;
    public UILabel m_LabelEffectDesc;
    public UILabel m_LabelDesc;
    public UISprite m_LevelBar;
    public GameObject m_BtnLevel;
    public GameObject m_BtnLevelMax;
    public GameObject m_BtnLevelGroup;
    public UIGrid m_Grid;
    public GameObject m_BtnEnchantFist;
    public UILabel m_LabelEnchantPrice;
    public GameObject m_BtnEnchant;
    public GameObject m_BtnSell;
    public GameObject m_BtnEquip;
    public GameObject m_BtnNotHave;
    public GameObject m_BtnComplete;

    /// <summary>
    /// The item currently displayed; it is replaced after a stance enchant succeeds.
    /// </summary>
    private Item m_Item;
    /// <summary>
    /// Cached by UpdateEnchantPrice and read by FistEnchant, so it is only current after a Refresh
    /// in enchant mode for a stance that is not yet fully enchanted.
    /// </summary>
    private int m_EnchantPrice;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Unlike Set, this also activates the popup; a null item leaves it untouched.
    /// </summary>
    public void ShowItem(Item item, bool bEnchant = false)
    {
        if(item != null)
        {
            gameObject.SetActive(true);
            Set(item, bEnchant);
        }
    }

    public void Set(Item item, bool bEnchant = false)
    {
        if(item != null)
        {
            m_Item = item;
            Refresh(bEnchant);
        }
    }

    void Refresh(bool bEnchant)
    {
        // 아이템 하나의 기본 정보
        bool bHave = PlayerInfo.Instance.IsHaveItem(m_Item);
        bool bEnchanting = bHave && bEnchant && !m_Item.IsFullEnchant; // 강화 가능
        bool bDefault = bHave && !bEnchant; // 보유 중일 때, 강화 중 아님
        bool bComplete = bEnchant && bHave && m_Item.IsFullEnchant; // 강화 완료
        bool bStance = m_Item.m_ItemType == eItemType.Stance;
        m_FistInfos.SetActive(bStance);
        m_FistUnionEffect.SetActive(bStance);
        m_SkillInfos.SetActive(!bStance);

        m_BtnEnchantFist.SetActive(bEnchanting && bStance);
        m_BtnEnchant.SetActive(bEnchanting && !bStance);
        m_BtnSell.SetActive(bDefault);
        m_BtnEquip.SetActive(bDefault);
        m_BtnNotHave.SetActive(!bHave);
        m_BtnComplete.SetActive(bComplete);
        // The have mark follows IsHaveType, not the ownership check above; OnClickEquip refuses to
        // equip items of that type.
        m_HaveMark.SetActive(m_Item.IsHaveType ? true : false);

        // The level buttons are shown only for artifacts.
        m_BtnLevelGroup.SetActive(m_Item.m_ItemType == eItemType.Artifact);

        // Runs after the buttons are toggled, so the grid lays out only the ones now visible.
        m_Grid.Reposition();

        // The price is refreshed only when a stance enchant button can actually appear.
        if (bEnchant && bStance && !bComplete)
            UpdateEnchantPrice();

        SetLeftInfo(bStance);
    }

    void SetLeftInfo(bool bIsStance)
    {
        m_LabelName.text = Locale.Get(m_Item.m_Info.name);
        int level = m_Item.m_UserInfo.level;
        // Levels run from 1 to 8, so the fill goes from 0 at level 1 to 1 at level 8; level 4
        // gives 3/7, about 0.43.
        if (m_LevelBar != null)
            m_LevelBar.fillAmount = (level - 1) / 7f;
        if (m_BtnLevel != null)
            m_BtnLevel.SetActive(!m_Item.IsFullEnchant);
        if (m_BtnLevelMax != null)
            m_BtnLevelMax.SetActive(m_Item.IsFullEnchant);

        if (bIsStance)
        {
            m_SpriteFistIcon.spriteName = "Fist_" + m_Item.m_Info.classType;
            m_SpriteFistSimbol.spriteName = m_Item.m_Info.icon;
            int valueHP = (int)m_Item.GetSkillValue("HP");
			int valueDef = (int)m_Item.GetSkillValue("DEF");
			
			m_LabelHP.text = valueHP.ToString();
			m_LabelDef.text = valueDef.ToString();

            m_LabelNextHP.gameObject.SetActive(false);
			m_LabelNextDef.gameObject.SetActive(false);
			// The next-level preview appears only below full enchant and only for passive skills
			// whose enchantValue is above zero; otherwise those labels stay hidden.
			if (!m_Item.IsFullEnchant)
			{
				Skill skillHP = m_Item.GetPassiveSkill("HP");
				if (skillHP != null && skillHP.Info.enchantValue > 0.0f)
				{
					m_LabelNextHP.gameObject.SetActive(true);
					m_LabelNextHP.text = skillHP.GetValue(Skill.eEnchantType.Value1, (m_Item.m_UserInfo.level + 1)).ToString();
				}
				Skill skillDef = m_Item.GetPassiveSkill("DEF");
				if (skillDef != null && skillDef.Info.enchantValue > 0.0f)
				{
					m_LabelNextDef.gameObject.SetActive(true);
					m_LabelNextDef.text = skillDef.GetValue(Skill.eEnchantType.Value1, (m_Item.m_UserInfo.level + 1)).ToString();
				}
			}
            
            // Without a union skill the whole union-effect panel is hidden, even though Refresh
            // just showed it for stances.
            Skill skill = m_Item.GetUnionSkill();
            if (skill != null)
            {
                m_LabelUnionEffect.text = skill.GetDesc();
            }
            else
            {
                m_FistUnionEffect.SetActive(false);
            }
        }
        else
        {
            m_SpriteIcon.spriteName = m_Item.m_Info.icon;
            m_SpriteFrame.spriteName = "Frame_" + m_Item.m_Info.grade;
            m_SpriteGrade.spriteName = "Frame_" + m_Item.m_Info.grade + "BG";
            m_LabelGrade.text = m_Item.m_Info.grade;
            // Mystiques show the first ability's turn count, so they need at least one ability;
            // other item types show the localized word for passive.
            m_LabelActiveCount.text = m_Item.m_ItemType == eItemType.Mystique ? m_Item.m_AbilityList[0].ValueTurn.ToString() : Locale.Get("Passive");
            string strEffectDesc = string.Empty;
            bool bEnter = true;
            // Joins the ability descriptions with newlines; bEnter keeps a separator off the first
            // one.
            foreach (Skill skill in m_Item.m_AbilityList)
            {
                if (bEnter)
                {
                    bEnter = false;
                }
                else
                {
                    strEffectDesc += "\n";
                }
                strEffectDesc += skill.GetDesc();
            }
            m_LabelEffectDesc.text = Locale.Get(strEffectDesc);
        }

        m_LabelDesc.text = Locale.Get(m_Item.m_Info.desc);
    }

    void UpdateEnchantPrice()
    {
        m_EnchantPrice = m_Item.EnchantPrice;
        m_LabelEnchantPrice.text = m_EnchantPrice.ToString();
    }

    public void OnClickEnchant()
    {
        // Stances are enchanted in place here. Other types hide this popup first and hand the item
        // to the store's enchant popup.
        if (m_Item.m_ItemType == eItemType.Stance)
            FistEnchant();
        else
        {
            // ItemEnchant 팝업의 처리가 몹시 기형적이므로..
            gameObject.SetActive(false);
            UI_SkillStore.Instance.OpenItemEnchant(m_Item);
        }
    }

    public void OnClickEquip()
    {
        // Only artifacts that are not already equipped get past this check; everything else gets
        // the same refusal message.
        if (m_Item.m_ItemType != eItemType.Artifact || PlayerInfo.Instance.IsEquipedItem(m_Item)) 
        {
            UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("UniqueNumDiff"));
            return;
        }

        // Hats are refused when the store's selected slot already has one. IsHaveType items cannot
        // be equipped at all.
        if (m_Item.IsHat && ItemManager.CheckAleadyEquipedHat(UI_SkillStore.Instance.iSoltNum))
        {
            UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~AleadyEquipedHat"));
        }
        else if (m_Item.IsHaveType)
        {
            UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~CannotEquipHaveItem"));
        }
        else
        {
            // The store's slot number is sent plus one, so the store's slot 0 goes to the player
            // call as slot 1.
            PlayerInfo.Instance.EquipArtifact(m_Item.m_UserInfo.id, UI_SkillStore.Instance.iSoltNum + 1, (p, success) => 
            {
                if(success)
                {
                    UI_OPMainLobby_Character.Instance.SetItemSlot();
                    UI_SkillStore.Instance.SetSkillSlot();

                    // 팝업 Close
                    gameObject.SetActive(false);
                    // On success this closes both the popup and the artifact inventory it was
                    // opened from.
                    UIInventoryArtifact.Instance.gameObject.SetActive(false);
                    UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("EquipOK"));

                    AchieveManager.CheckAchievements(AchieveManager.eType.EquipArtifact);
                }
                else
                {
                    UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
                }
            });
        }
    }

    public void OnClickSell()
    {
        // Selling follows the same guard as equipping: only artifacts that are not equipped.
        if((m_Item.m_ItemType != eItemType.Artifact) || PlayerInfo.Instance.IsEquipedItem(m_Item))
        {
            UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("SellEquipItemFail"));
            return;
        }

        // The player confirms with the sell price shown before any sell request is sent.
        string strCaution = Locale.Get("SellArtifactCaution", m_Item.m_Info.sellPrice);
        UIManager.PopupDialog.OpenTwoBtnPopup(strCaution, (isOk) => 
        {
            if(isOk)
            {
                PlayerInfo.Instance.SellArtifact(m_Item.m_UserInfo.id, (p, success) => 
                {
                    if(success)
                    {
                        UI_SkillStore.Instance.SetHaveCountLable();
                        // The grid is cleared before the list is rebuilt, because
                        // SetSkillInventoryList only appends clones.
                        UIInventoryArtifact.Instance.SetGridClear();
                        UIInventoryArtifact.Instance.SetSkillInventoryList();
                        SoundManager.Instance.SoundPlay("Money_Get");
                        gameObject.SetActive(false);
                        UIManager.Instance.OpenCompletePopUp(Locale.Get("SellOk"), true);
                    }
                    else
                    {
                        UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
                    }
                });
            }
        });
    }

    public void FistEnchant()
    {
        // Uses the cached m_EnchantPrice. When the player's money is below it, the gold shop opens
        // and this popup closes without asking for confirmation.
        if ( PlayerInfo.Instance.m_Money < m_EnchantPrice )
        {
            UIManager.Instance.Open_GoldShop(GameInfo.PriceType.Money);
            gameObject.SetActive(false);
            return;
        }

        string strCaution = Locale.Get("EnchantPriceMoney", m_EnchantPrice);

        UIManager.PopupDialog.OpenTwoBtnPopup(strCaution, (isOk) => 
        {
            if(isOk)
            {
                // Online, the item's user id is sent. Offline, itemIndex is parsed as an integer
                // instead.
                int index = PlayerInfo.Instance.IsOnLine ? m_Item.m_UserInfo.id : System.Int32.Parse(m_Item.m_UserInfo.itemIndex);
                PlayerInfo.Instance.UpgradeStance(index, (p, success) => 
                {
                    if(success)
                    {
                        // Only when offline does the client itself pay the price and raise the
                        // level.
                        if(!PlayerInfo.Instance.IsOnLine)
                        {
                            PlayerInfo.Instance.PayMoney(m_EnchantPrice);
                            m_Item.LevelUp();
                        }
                        SoundManager.Instance.SoundPlay("Money_Get");

                        // Reloads the stance from ItemManager by its index, then redraws in
                        // enchant mode. That also recomputes the price, or shows the complete
                        // button once the stance is fully enchanted.
                        m_Item = ItemManager.m_Stances[m_Item.m_UserInfo.itemIndex];
                        ShowItem(m_Item, true);

                        UI_FistStore.Instance.RefreshStanceInfo();

                        string str = Locale.Get("EnchantSuccess", Locale.Get(m_Item.m_Info.name));
                        UIManager.PopupDialog.OpenOneBtnPopup(str);

                        // 캐릭터 폼 & 아이템 슬롯 갱신
                        UI_OPMainLobby_Character.Instance.SetStanceEffect();

                        // 강화를 다했다면..
                        if (m_Item.m_UserInfo.level == 8)
                        {
                            // Level 8 is the top of the 1–8 range used by the level bar, so
                            // reaching it checks every stance-master achievement. StanceEnchant is
                            // checked on every successful enchant.
                            UI_OPMainLobby_Character.Instance.SendCheckCountInfo();

                            AchieveManager.CheckAchievements(AchieveManager.eType.MantisMaster);
                            AchieveManager.CheckAchievements(AchieveManager.eType.DrunkenMaster);
                            AchieveManager.CheckAchievements(AchieveManager.eType.CraneMaster);
                            AchieveManager.CheckAchievements(AchieveManager.eType.EagleMaster);
                            AchieveManager.CheckAchievements(AchieveManager.eType.TigerMaster);
                        }

                        AchieveManager.CheckAchievements(AchieveManager.eType.StanceEnchant);
                    }
                    else
                    {
                        UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
                    }
                });
            }
        });
    }
}
