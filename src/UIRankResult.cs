/*
 * Shows one league result: looks up the grade's reward row, prints league and rank, picks the
 * reward tier from the rank and shows its icon and amount.
 */
using UnityEngine;

public class UIRankResult : MonoBehaviour {

	public UISprite m_SpriteIcon;
	public UILabel m_LabelValue;
	public UILabel m_LabelOrder;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void ShowResult(int iGrade, int iRank, bool bReal = false)
	{
		gameObject.SetActive(true);

		GameInfo.RankRewardInfo info = System.Array.Find(GameInfo.m_RankInfoTable, 
		                                                 (GameInfo.RankRewardInfo element) => { return element.index == iGrade; } );

		if(m_LabelOrder != null)
			m_LabelOrder.text = Locale.Get(info.name) + " " + Locale.Get("~League") + " " + Locale.Get("~rankOrder", iRank.ToString());

		string reward = string.Empty;
		// Ranks 1 to 3 have their own rewards, 4 to 10 use tenthOver, 11 to 50 fiftiethOver and 51
		// up hundredthOver, so rank 7 gets tenthOver.
		if(iRank == 1)
		{
			reward = info.first;
		}
		else if(iRank == 2)
		{
			reward = info.second;
		}
		else if(iRank == 3)
		{
			reward = info.third;
		}
		else if(iRank < 11)
		{
			reward = info.tenthOver;
		}
		else if(iRank < 51)
		{
			reward = info.fiftiethOver;
		}
		else
		{
			reward = info.hundredthOver;
		}

		// Reward text is "kind amount": the first token picks the icon and the second fills the
		// label.
		string[] val = reward.Split(' ');
		if(val[0] == "Money")
		{
			UIAtlasManager.Instance.SetIconName(m_SpriteIcon, UIAtlasManager.eType.Money, 0);
		}
		else if(val[0] == "Cash")
		{
			UIAtlasManager.Instance.SetIconName(m_SpriteIcon, UIAtlasManager.eType.Cash, 0);
		}
		else if(val[0].Contains("Booster"))
		{
			// The last character is the booster number, so "Booster3 5" gives booster 3 with
			// amount 5.
			int n = int.Parse(val[0].Substring(val[0].Length-1, 1));
			UIAtlasManager.Instance.SetBoosterIcon(m_SpriteIcon, n);

			// Only a real result grants boosters; money and cash are only shown here.
			if(bReal)
				PlayerInfo.Instance.AddBoosterItem(n, int.Parse(val[1]));
		}

		m_LabelValue.text = val[1];
	}
}
