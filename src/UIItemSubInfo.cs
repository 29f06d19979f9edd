/*
 * Fills a compact summary widget for one item, either at its current level or at the next level as
 * a preview. Refresh writes the grade, the level bar, the enchant buttons, the main stat and the
 * joined buff text, plus a combined one-line description. A null item clears every field. Every
 * widget is optional and null ones are skipped. The button handlers pass the stored item on to the
 * full info popup or to the store.
 */
using UnityEngine;

public class UIItemSubInfo : MonoBehaviour
{
    private Item    m_Item;
	
	public UILabel  m_Grade;
    public UISprite m_LevelBar;
    public UILabel  m_LabelStat;
    public UILabel  m_LabelStatValue;
    public UILabel  m_LabelEffect;
    public UILabel  m_LabelTotalDesc;
    public GameObject m_BtnEnchant;
    public GameObject m_BtnEnchantMax;

	void Start () 
    {
        
	}
	
	void Update () 
    {

	}

    /// <summary>
    /// When bNextInfo is true, every value is read one level above the item's current level.
    /// </summary>
    public void Set(Item item, bool bNextInfo = false)
    {
        m_Item = item;
        Refresh(bNextInfo);
    }

    void Refresh(bool bNextInfo)
    {
        if (m_Item != null)
        {
            if(m_Grade != null)
                m_Grade.text = m_Item.m_Info.grade;

            // With bNextInfo at level 3, lvl is 4, so the bar fills 3/7 and the skill values come
            // from level 4.
            int lvl = bNextInfo ? (m_Item.m_UserInfo.level + 1) : m_Item.m_UserInfo.level;
            if (m_LevelBar != null) 
                m_LevelBar.fillAmount = (lvl - 1) / 7f;
            if (m_BtnEnchant != null) 
                m_BtnEnchant.SetActive(!m_Item.IsFullEnchant);
            if (m_BtnEnchantMax != null) 
                m_BtnEnchantMax.SetActive(m_Item.IsFullEnchant);

            // The stat caption is the HP label for stances and the active count for everything
            // else.
            string strStat = Locale.Get((m_Item.m_ItemType == eItemType.Stance) ? "~HP" : "ActiveCount");
            if (m_LabelStat != null) 
                m_LabelStat.text = strStat;

            // The stat value starts as the HP passive's value, or empty when there is none;
            // non-stance items replace it inside the loop.
            Skill skill = m_Item.GetPassiveSkill("HP");
            string strTemp = (skill == null) ? string.Empty : skill.GetValue(Skill.eEnchantType.Value1, lvl).ToString();
            string strBuff = string.Empty;
            if (m_LabelStatValue != null) 
                m_LabelStatValue.text = strTemp;
            bool bEnter = true;
            foreach (Skill abilitySkill in m_Item.m_AbilityList)
            {
                // For stances, HP, DEF and Dodge abilities are left out of the buff text, since
                // they are stats rather than buffs.
                if (m_Item.m_ItemType == eItemType.Stance)
                {
                    if (abilitySkill.Info.target == "HP"
                        || abilitySkill.Info.target == "DEF"
                        || abilitySkill.Info.target == "Dodge"
                        )
                        continue;
                }
                // bEnter marks the first ability that is kept. For a non-stance item its turn
                // value becomes the stat value. Later abilities get a ", " separator.
                if (bEnter)
                {
                    bEnter = false;
                    if (m_Item.m_ItemType != eItemType.Stance) // 밍아트는 두번째 스탯
                        strTemp = abilitySkill.GetValue(Skill.eEnchantType.Turn, lvl).ToString();
                    if (m_LabelStatValue != null) 
                        m_LabelStatValue.text = strTemp;
                }
                else
                {
                    strBuff += ", "; // 버프 설명의 여러 개 멀티용 세퍼레이터
                }
                strBuff += abilitySkill.GetDesc(bNextInfo);
            }
            if (m_LabelEffect != null) 
                m_LabelEffect.text = strBuff;
            // The stat is prefixed only when its value is neither "0" nor empty. Turn value 3 and
            // buff X give caption " : 3, X", otherwise just X.
            if (m_LabelTotalDesc != null) 
                m_LabelTotalDesc.text = (strTemp != "0" && strTemp != string.Empty) ? (strStat + " : " + strTemp + ", " + strBuff) : strBuff; // 스탯+버프 한번에 설명이 필요한 경우에 사용
        }
        else
        {
            Clear();
        }
    }

    public void Clear()
    {
        if (m_Grade != null)
            m_Grade.text = string.Empty;
        if (m_LevelBar != null)
            m_LevelBar.fillAmount = 0;
        if (m_LabelStat != null)
            m_LabelStat.text = string.Empty;
        if (m_LabelStatValue != null)
            m_LabelStatValue.text = string.Empty;
        if (m_LabelEffect != null)
            m_LabelEffect.text = string.Empty;
        if (m_LabelTotalDesc != null)
            m_LabelTotalDesc.text = string.Empty;
        if (m_BtnEnchant != null)
            m_BtnEnchant.SetActive(false);
        if (m_BtnEnchantMax != null)
            m_BtnEnchantMax.SetActive(false);
    }

    public void OnClickInfo()
    {
        UIManager.PopupItemInfo.ShowItem(m_Item, true);
    }

    public void OnClickEnchant()
    {
        UI_SkillStore.Instance.OpenItemEnchant(m_Item);
    }

    public void SetSlotMiniInfo()
    {
        UI_SkillStore.Instance.SetSlotMiniInfo(m_Item, true);
    }
}
