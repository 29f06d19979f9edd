/*
 * One row of the league popup: holds a rank table row, shows its name and six tier rewards, and
 * marks the row and tier matching the player's own league grade and rank.
 */
using UnityEngine;

// 리그진영 하나에 대해 리그설명용 유닛

public class UIRankRewardUnit : MonoBehaviour {

	private GameInfo.RankRewardInfo m_Info;

	// 리그명
	public UILabel m_LabelGrade;
	// 내 위치
	public GameObject m_GradeBG;

	// 리워드
	public UISprite[] m_SpriteIcons;
	public UILabel[] m_LabelValues;

	// 리워드 앞 표시
	public GameObject[] m_Marks;

	// Use this for initialization
	void Start () 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	public void Set(GameInfo.RankRewardInfo info)
	{
		m_Info = info;
		SetInfo();
	}

	private void SetInfo()
	{
		if(m_Info != null)
		{
			m_LabelGrade.text = Locale.Get(m_Info.name);

			// Order matters: slot i of m_SpriteIcons, m_LabelValues and m_Marks is the tier at
			// position i here.
			string[] rewards = new string[6]{m_Info.first, m_Info.second, m_Info.third, 
											 m_Info.tenthOver, m_Info.fiftiethOver, m_Info.hundredthOver};

			for(int i = 0; i < rewards.Length; ++i)
			{
				string[] val = rewards[i].Split(' ');
				if(val[0] == "Money")
				{
					UIAtlasManager.Instance.SetIconName(m_SpriteIcons[i], UIAtlasManager.eType.Money, 0);
				}
				else if(val[0] == "Cash")
				{
					UIAtlasManager.Instance.SetIconName(m_SpriteIcons[i], UIAtlasManager.eType.Cash, 0);
				}
				else if(val[0].Contains("Booster"))
				{
					// Same "kind amount" text as the result screen; the trailing digit picks the
					// booster icon.
					int n = int.Parse(val[0].Substring(val[0].Length-1, 1));
					UIAtlasManager.Instance.SetBoosterIcon(m_SpriteIcons[i], n);
				}

				m_LabelValues[i].text = val[1];
			}

			CheckMyPosition();
		}
	}

	public void CheckMyPosition()
	{
		if(m_Info.index == PlayerInfo.Instance.m_LeagueGrade)
		{
			m_GradeBG.SetActive(true);
			int n = 0;
			// Rank maps to the same slots: ranks 1 to 3 to slots 0 to 2, 4 to 10 to 3, 11 to 50 to
			// 4, 51 up to 5, so rank 7 gives 3.
			if(PlayerInfo.Instance.m_LeagueRank < 4)
			{
				n = PlayerInfo.Instance.m_LeagueRank-1;
			}
			else if(PlayerInfo.Instance.m_LeagueRank < 11)
			{
				n = 3;
			}
			else if(PlayerInfo.Instance.m_LeagueRank < 51)
			{
				n = 4;
			}
			else
			{
				n = 5;
			}

			// A rank below 1 gives a negative slot, and then no mark is shown.
			if(n >= 0)
				m_Marks[n].SetActive(true);
		}
	}
}
