/*
 * Shows the tutorial reward popup that matches TutorialUICustom's current step. Each enable hides
 * the three result groups, clears every slot, and then fills one group. Item rewards come from
 * GameInfo.m_ItemTable through ItemSet, and the gold and cash rewards come from Config. NextStep
 * hides the popup and asks TutorialUICustom to advance according to that same step.
 */
using UnityEngine;

public class UI_Tutorial_Reward : MonoBehaviour {

	public GameInfo.ItemInfo m_ItemInfo;

	public GameObject InGameEnd;
	public GameObject StanceEnd;
	public GameObject ArtifactEnd;

	public UISprite m_Item1_Icon;
	public UISprite m_Item1_IconFrame;
	public UISprite m_Item1_IconBG;
	public UILabel m_Item1_IconName;

	public UISprite m_Item2_Icon;
	public UILabel m_Item2_IconName;

	public UISprite m_Item3_Icon;
	public UILabel m_Item3_IconName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnEnable()
	{
		// Hiding all three groups first means only the group chosen in SetResultItem is visible.
		InGameEnd.SetActive(false);
		StanceEnd.SetActive(false);
		ArtifactEnd.SetActive(false);

		SetResultItem();
	}

	/// <summary>
	/// Icons and names are blanked, but the background goes back to "Main_Lobby_Slot" instead of
	/// empty.
	/// </summary>
	public void Reset()
	{
		if(m_Item1_Icon != null)
			m_Item1_Icon.spriteName = string.Empty;
		if(m_Item1_IconFrame != null)
			m_Item1_IconFrame.spriteName = string.Empty;
		if(m_Item1_IconBG != null)
			m_Item1_IconBG.spriteName = "Main_Lobby_Slot";

		if(m_Item1_IconName != null)
			m_Item1_IconName.text = string.Empty;


		if(m_Item2_Icon != null)
			m_Item2_Icon.spriteName = string.Empty;
		if(m_Item2_IconName != null)
			m_Item2_IconName.text = string.Empty;


		if(m_Item3_Icon != null)
			m_Item3_Icon.spriteName = string.Empty;
		if(m_Item3_IconName != null)
			m_Item3_IconName.text = string.Empty;

	}

	public void ItemSet()
	{
		if(m_Item1_Icon != null)
			m_Item1_Icon.spriteName = m_ItemInfo.icon;
		// The frame name is built from the grade: grade 3 gives "Frame_3", and the background
		// "Frame_3BG".
		if(m_Item1_IconFrame != null)
			m_Item1_IconFrame.spriteName = "Frame_" + m_ItemInfo.grade;
		if(m_Item1_IconBG != null)
			m_Item1_IconBG.spriteName = "Frame_" + m_ItemInfo.grade + "BG";
		if(m_Item1_IconName != null)
			m_Item1_IconName.text = Locale.Get(m_ItemInfo.name);

	}

	public void SetResultItem()
	{

		Reset();

		// Group names lag one step behind: the WhoIsTheOne step shows InGameEnd with the start
		// skill, and the InGameEnd step shows StanceEnd with the currency rewards.
		if(TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.WhoIsTheOne)
		{
			InGameEnd.SetActive(true);

			// The item is found by the key held in Config.startSkill, and the lookup throws if
			// that key is absent.
			m_ItemInfo = GameInfo.m_ItemTable[Config.Instance.startSkill];

			ItemSet();
		}
		else if(TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.InGameEnd)
		{
			StanceEnd.SetActive(true);

			UIAtlasManager.Instance.SetIconName(m_Item2_Icon, UIAtlasManager.eType.Money);
			m_Item2_IconName.text = Config.Instance.tutorial2GoldReward.ToString();

			UIAtlasManager.Instance.SetIconName(m_Item3_Icon, UIAtlasManager.eType.Cash);
			m_Item3_IconName.text = Config.Instance.tutorial2CashReward.ToString();

			// Cash and gold are added locally only when offline, and when online this code grants
			// nothing.
			if(PlayerInfo.Instance.IsOnLine == false)
			{
				PlayerInfo.Instance.AddCash(Config.Instance.tutorial2CashReward);
				PlayerInfo.Instance.AddMoney(Config.Instance.tutorial2GoldReward);
			}
		}
		else if(TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.ArtifactEnd)
		{
			ArtifactEnd.SetActive(true);

			m_ItemInfo = GameInfo.m_ItemTable[Config.Instance.startArtifact];

			ItemSet();
		}

	}


	public void NextStep()
	{
		// Deactivating first means a reward shown for the next step is rebuilt by OnEnable when
		// the popup is enabled again.
		gameObject.SetActive(false);

		// The InGameEnd and StanceEnd steps both advance through StanceNextStep, and any other
		// step advances nothing here.
		if(TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.InGameEnd)
		{
			TutorialUICustom.Instance.StanceNextStep();
		}
		else if(TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.StanceEnd)
		{
			TutorialUICustom.Instance.StanceNextStep();
		}
		else if(TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.ArtifactEnd)
		{
			TutorialUICustom.Instance.ArtifactNextStep();
		}

	}
}
