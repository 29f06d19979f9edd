/*
 * Collects a run's score, money and experience. The three totals are stored as strings through
 * PlayerInfo's encryption helpers and decoded through properties. Raw points are scaled by the
 * player's point factor and the level's score bonus, and Execute scales money and experience by
 * stat factors. Clear resets everything for the next run.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardManager : MonoBehaviour
{
	public static RewardManager Instance = null;

    public class RewardInfo
    {
        public string type;
        public string value;

        public RewardInfo(string t, string v)
        {
            type = t;
            value = v;
        }
    }
    // 획득 점수(히든팩터 사용)
    private int m_iCurScore = 0;

	// 보너스 획득 점수(히든팩터 미사용)
    private int m_iBonusScore = 0;

	// 보상 생명 비율
	private float m_fRewardLifeFactor = 0f;

	// m_Stat.m_fPointFactor
	private string m_iTotScore = string.Empty;
	public int RewardScore { 
		get { return PlayerInfo.Instance.GetEncryptionValue(m_iTotScore); }
		set { m_iTotScore = PlayerInfo.Instance.SetEncryptionValue(value); }
	}

	// m_Stat.m_fMoneyFactor
	private string m_iRewardMoney = string.Empty;
	public int RewardMoney { 
		get { return PlayerInfo.Instance.GetEncryptionValue(m_iRewardMoney);}
		set { m_iRewardMoney = PlayerInfo.Instance.SetEncryptionValue(value);}
	}

	public float RewardLifeFactor { 
		get { return m_fRewardLifeFactor; }
		set { m_fRewardLifeFactor = value; }
	}

	private bool m_bPerfect = true;
	public bool Perfect { get { return m_bPerfect; } set { m_bPerfect = value; } }
	
	private bool m_bNoHit = true;
	public bool NoHit { get { return m_bNoHit; } set { m_bNoHit = value; } }

	// m_Stat.m_fExpFactor
	private string m_iRewardExp = string.Empty;
	public int RewardExp { 
		get { return PlayerInfo.Instance.GetEncryptionValue(m_iRewardExp); }
		set { m_iRewardExp = PlayerInfo.Instance.SetEncryptionValue(value); }
	}
	
	/// <summary>
	/// For example, point factor 1.2 and scoreBonusRate 50 give 1.2 × 1.5 = 1.8.
	/// </summary>
	public float TotalBonusFactor { get { return PlayerInfo.Instance.m_Stat.m_fPointFactor * (1f + GameInfo.CurrentLevelInfo.scoreBonusRate / 100f); } }

    public bool IsAllPerfect
    {
        get
        {
            return true;
        }
    }

    private List<RewardInfo> m_RewardItemList = new List<RewardInfo>();

    void Start() 
    {
    	Instance = this;
    }
    
    void Update() 
    {
    }

    public void AddBonusFactor(float fFactor)
    {
    	// The bonus is a share of the last origin score. For example, last score 100 and factor
    	// 0.5 pass 50 points, which AddBonusScore scales again by TotalBonusFactor.
    	AddBonusScore(m_iCurScore * fFactor);
    }
    
    public void AddBonusScore(float fPoints)
    {
    	// Truncated toward zero, so 50 points at factor 1.8 gives 90.
    	int score = (int)(fPoints * TotalBonusFactor);

    	if(score > 0)
    	{
    		Util.DebugLog("AddBonusScore : " + score.ToString());
    	}
    	
    	// Adds straight to the stored string, without the clamp used in AddOriginScore.
    	m_iTotScore = PlayerInfo.Instance.AddEncryptionValue(m_iTotScore, score);
		m_iBonusScore += score;
		UIEffect.Instance.SetAddScoreText(score);
    }
    
    public void AddOriginScore(float points)
    {
		// On client versions that have the infinity tower, no score counts while its lobby is
		// showing.
		if(GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
		{
			if(UI_InfinityTower_Lobby.Instance != null && UI_InfinityTower_Lobby.Instance.InfinityTowerLobby)
				return;
		}
		// 히든팩터 사용
		m_iCurScore = (int)(points * TotalBonusFactor);
		int iTotalScore = RewardScore;

		Util.DebugLog("AddOriginScore : " + m_iCurScore.ToString());

        iTotalScore += m_iCurScore;

        // Keeps the running total between 0 and one billion.
        iTotalScore = Mathf.Clamp(iTotalScore, 0, 1000000000);

        RewardScore = iTotalScore;

        AddScore();
    }
	
	public void AddScore()
	{
		UIEffect.Instance.SetScoreText(m_iCurScore);
	}
	
    public void AddRewardMoney(int iMoney)
    {
    	if(iMoney > 0)
    	{
    		Util.DebugLog("AddRewardMoney : " + iMoney.ToString());
    	}
    	
    	// Money is stored at 1000 times scale, so iMoney 5 adds 5000.
    	m_iRewardMoney = PlayerInfo.Instance.AddEncryptionValue(m_iRewardMoney, (iMoney * 1000));
    }

    // m_Stat.m_fExpFactor
    public void AddRewardExp(int iExp)
    {
    	if(iExp > 0)
    	{
    		Util.DebugLog("AddRewardExp : " + iExp.ToString());
    	}
    	
    	// Experience is stored at 100 times scale.
    	m_iRewardExp = PlayerInfo.Instance.AddEncryptionValue(m_iRewardExp, (iExp * 100));
    }
	
    public void Execute()
    {
		if(GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
		{
			if(UI_InfinityTower_Lobby.Instance != null && UI_InfinityTower_Lobby.Instance.InfinityTowerLobby)
				return;
		}

		// Each call multiplies the stored totals again and truncates them, so a second call
		// compounds the factors.
		RewardMoney = (int)(RewardMoney * PlayerInfo.Instance.m_Stat.m_fMoneyFactor);
		RewardExp = (int)(RewardExp * PlayerInfo.Instance.m_Stat.m_fExpFactor);
    }
    
    public void Clear()
    {
        // Sets the encrypted totals back to the empty string they start with.
        m_iTotScore = string.Empty;
		m_iCurScore = 0;
		m_iBonusScore = 0;
		// Also clears the range streak counter on UIFlyIn.
		UIFlyIn.Instance.Clear_Range_Streak_Count();
    	m_iRewardMoney = string.Empty;
		m_iRewardExp = string.Empty;
		Perfect = true;
        NoHit = true;
        m_RewardItemList.Clear();
    }

	// 클리어한 레벨(던전 모드에선 사용)
	public int GetStageReward { get { return iClearLevel; } set { iClearLevel = value; } }
	public int iClearLevel = 0;
}
