/*
 * Keeps the tutorial's place and shows its guides. m_TutorialStep runs the beginner tutorial (the
 * first battle, then the stance) and the Mystique and Artifact store tutorials. In the first battle
 * the stream waits: its start and attack steps each send in a foe (StreamManager.SetTutorialEnemy),
 * a foe coming into reach moves it on (GameManager), and the WhoIsTheOne guide's button ends it;
 * m_SuvivalStepType
 * runs the survival one. Each step may have a guide object in m_StepGuides (by step) or
 * m_SuvivalGuides; the one-shot battle guides (brawler, The One, angel, smash round) stop the
 * stream until their button is clicked. Finished parts are saved in PlayerInfo.
 */
using UnityEngine;

public class TutorialUICustom : MonoBehaviour
{
	public enum eTutorialStep
	{
		None,
		InGameStart,
		InGameAttack,
		WhoIsTheOne,
		InGameEnd,
		StanceEnd,
		Mystique,
		Artifact,
		ArtifactEnd,
		SuvivalEnd,
		AngelEnd,
		End
	}

	public enum eSuvivalStep
	{
		None,
		Suvival_Start,
		Suvival_Store,
		Suvival_End
	}

	public static TutorialUICustom Instance;

	public TutorialUISet m_UISet;
	public GameObject[] m_StepGuides;
	public GameObject[] m_SuvivalGuides;
	public GameObject m_BrawlerLeftGuide;
	public GameObject m_BrawlerRightGuide;
	public GameObject m_TheOneGuide;
	public GameObject m_AngelGuide;
	public GameObject m_SmashRoundGuide;

	public GameObject m_Tutorial_TempBtn;

	public eTutorialStep m_TutorialStep = eTutorialStep.None;
	public eSuvivalStep m_SuvivalStepType = eSuvivalStep.None;
	public bool m_Active;
	public bool m_InGameActive;
	public bool m_bInGameStage;
	public bool m_bSuvival;

	GameObject m_CurGuide;
	bool m_bInGameGuide;
	int m_iTutorialEnemy = -1;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (m_iTutorialEnemy >= 0)
		{
			StreamManager.Instance.SetTutorialEnemy(m_iTutorialEnemy);
			m_iTutorialEnemy = -1;
		}
	}

	public bool IsDone()
	{
		return PlayerInfo.Instance.m_TutorialState > TutorialManager.TutorialType.BeginnerBattle;
	}

	public void NextStep()
	{
		if (m_TutorialStep == eTutorialStep.None && IsDone())
			return;

		SetStep(m_TutorialStep + 1);
	}

	public void StanceNextStep()
	{
		if (m_TutorialStep == eTutorialStep.StanceEnd)
		{
			PlayerInfo.Instance.m_TutorialState = TutorialManager.TutorialType.BeginnerStance;
			Finish();
		}
		else
		{
			SetStep(eTutorialStep.StanceEnd);
		}
	}

	public void MystiqueNextStep()
	{
		if (m_TutorialStep == eTutorialStep.Mystique)
		{
			PlayerInfo.Instance.m_Tutorial_Mystique = true;
			Finish();
		}
		else
		{
			SetStep(eTutorialStep.Mystique);
		}
	}

	public void ArtifactNextStep()
	{
		if (m_TutorialStep == eTutorialStep.ArtifactEnd)
		{
			PlayerInfo.Instance.m_Tutorial_Artifact = true;
			Finish();
		}
		else if (m_TutorialStep == eTutorialStep.Artifact)
		{
			NextStep();
		}
		else
		{
			SetStep(eTutorialStep.Artifact);
		}
	}

	public void SuvivalNextStep()
	{
		if (m_TutorialStep == eTutorialStep.SuvivalEnd)
		{
			m_bSuvival = false;
			m_SuvivalStepType = eSuvivalStep.None;
			m_TutorialStep = eTutorialStep.End;
			PlayerInfo.Instance.m_Tutorial_Suvival = true;
			PlayerInfo.Instance.m_TutorialState = (int)PlayerInfo.eTutorialStep.END;
			Finish();
			return;
		}

		m_bSuvival = true;
		m_SuvivalStepType++;
		if (m_SuvivalStepType == eSuvivalStep.Suvival_End)
			m_TutorialStep = eTutorialStep.SuvivalEnd;

		ShowGuide(m_SuvivalGuides[(int)m_SuvivalStepType]);
	}

	public void TutorialBrawler()
	{
		m_bInGameStage = true;
	}

	public void BrawlerNextStep(bool bStandLeft)
	{
		ShowInGameGuide(bStandLeft ? m_BrawlerLeftGuide : m_BrawlerRightGuide);
	}

	public void TheOneStep()
	{
		PlayerInfo.Instance.m_Tutorial_TheOne = true;
		ShowInGameGuide(m_TheOneGuide);
	}

	public void AngelStep()
	{
		PlayerInfo.Instance.m_Tutorial_Angel = true;
		m_bInGameStage = true;
		ShowInGameGuide(m_AngelGuide);
	}

	public void SmashRoundStep()
	{
		PlayerInfo.Instance.m_Tutorial_SmashRound = true;
		ShowInGameGuide(m_SmashRoundGuide);
	}

	public void ReSetInGameCount()
	{
		if (m_TutorialStep < eTutorialStep.InGameEnd)
			m_TutorialStep = eTutorialStep.None;

		m_InGameActive = false;
		m_bInGameStage = false;
		m_bInGameGuide = false;
		ShowGuide(null);
	}

	public void CheckTut()
	{
		ReSetObj();

		if (m_bInGameGuide)
		{
			m_bInGameGuide = false;
			m_InGameActive = false;
			GameManager.Instance.SetStreamStop(false);
			ShowGuide(null);
		}
		else if (m_TutorialStep == eTutorialStep.StanceEnd)
		{
			StanceNextStep();
		}
		else if (m_TutorialStep == eTutorialStep.Mystique)
		{
			MystiqueNextStep();
		}
		else if (m_TutorialStep == eTutorialStep.Artifact)
		{
			ArtifactNextStep();
		}
		else if (m_TutorialStep == eTutorialStep.WhoIsTheOne)
		{
			NextStep();
		}
		else
		{
			ShowGuide(null);
		}
	}

	public void SetButton(GameObject target, bool bBtnObj)
	{
		m_UISet.SetButton(target, bBtnObj);
	}

	public void ReSetObj()
	{
		m_UISet.ReSetObj();
	}

	void SetStep(eTutorialStep step)
	{
		m_TutorialStep = step;
		ShowGuide(m_StepGuides[(int)step]);

		if (step < eTutorialStep.InGameEnd)
		{
			m_InGameActive = true;
			m_bInGameStage = true;
			// The stream waits while the tutorial is on: each of its first two steps sends in its own foe,
			// on the next frame, as a step may move on while the enemy list is being walked.
			if (step <= eTutorialStep.InGameAttack && GameManager.Instance.m_IsGameStart)
				m_iTutorialEnemy = (int)step - 1;
		}
		else if (step == eTutorialStep.InGameEnd)
		{
			m_InGameActive = false;
			PlayerInfo.Instance.m_TutorialState = TutorialManager.TutorialType.BeginnerBattle;
			PlayerInfo.SyncPlayerInfo();
			// The server gives the battle's rewards with that sync; the start skill joins the inventory.
			PlayerInfo.Instance.RefreshInfo(UIAtlasManager.eType.Item);
		}
		else if ((step == eTutorialStep.StanceEnd || step == eTutorialStep.Mystique) && m_Tutorial_TempBtn != null)
		{
			SetButton(m_Tutorial_TempBtn, true);
		}
	}

	void ShowInGameGuide(GameObject guide)
	{
		PlayerInfo.SyncPlayerInfo();
		m_InGameActive = true;
		m_bInGameGuide = true;
		GameManager.Instance.SetStreamStop(true);
		ShowGuide(guide);
	}

	void ShowGuide(GameObject guide)
	{
		if (m_CurGuide != null)
			m_CurGuide.SetActive(false);

		m_CurGuide = guide;
		m_Active = guide != null;
		if (m_Active)
			guide.SetActive(true);
	}

	void Finish()
	{
		ReSetObj();
		ShowGuide(null);
		PlayerInfo.SyncPlayerInfo();
	}
}
