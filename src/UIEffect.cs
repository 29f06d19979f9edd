/*
 * Drives the in-game effect layer through one scene instance, which Awake publishes in a static
 * field so other scripts reach it as UIEffect.Instance. Start records the base position of the hit
 * flash and the base scales of the combo objects, then spawns two floating-number emitters under
 * HUDRoot; the later calls put those saved values back or feed numbers to the emitters. Combo
 * display runs from SetComboEffect to SetEndComboEffect, with a flag that lets the end clip play
 * once per combo. Clear hides the combo, splat, victory, flash and endless-mode banners for the
 * next round. The berserk warning is a coroutine that ends the time slow and zoom before the blood
 * screen appears.
 */
using UnityEngine;
using System.Collections;

public class UIEffect : MonoBehaviour
{
	/// <summary>
	/// Each Awake overwrites this, so with several instances the last one to wake is used.
	/// </summary>
	public static UIEffect Instance;

	public GameObject m_SuperSkill_TouchButton;
	public GameObject m_Effect_Splat;	// hit point splat
	
	public GameObject   m_UIThrill;
    public SpriteRenderer m_UIThrillSpriteRenderer;
    public Sprite[]	    m_UIThrillSprite;
	public Sprite		m_UIThrillSprite_LastHit;
	
	public GameObject	m_ComboEffect;
    public GameObject m_ComboLastEffect;
	public GameObject	m_ComboCount_Obj;
	public UILabel		m_ComboCount;
    public GameObject   m_Combo_Scale_Obj;
	public GameObject	m_ComboBackLableObj;
	public GameObject m_FeverStartEffect;

    public GameObject m_FriendContinue;
    public GameObject m_HUDTextPrefab;
    public Transform m_ScorePos;
	public Transform m_AddScorePos;
    public GameObject	m_Victory;
	public GameObject	m_Capoeira_Time;
	public GameObject	m_BloodScreen;
	public UILabel	m_Victory_F;
	public UILabel m_Victory_B;
	public Animator m_AnimatorSpeedModeOverTime;

	public int m_ScoreFontSize = 10;
	public int m_AddScoreFontSize = 8;
    public Color m_ScoreColor = Color.magenta;
	public Color m_AddScoreColor = Color.magenta;

    private HUDText m_HUDTextScore;
	private HUDText m_HUDTextAddScore;

    // infinity mode stage clear
    // ------------------------------------------------------------------
    public GameObject m_InfinityStageClear = null;
    public UILabel m_InfinityFloor = null;
    public GameObject m_InfinityStageFloor = null;
    // ------------------------------------------------------------------

    private float fUIThrill_PositionX;
	private float fUIThrill_PositionY;

    private float m_fComboCountScale;
    /// <summary>
    /// Base scale of the back label, reapplied by SetCombomScale before every combo clip.
    /// </summary>
    private float m_fComboBackScale;

    private Animation ComboAni;

	/// <summary>
	/// True from SetComboEffect until SetEndComboEffect, so "combo_end" plays only once after a
	/// shown combo and never without one.
	/// </summary>
	private bool bComBom = false;

	public GameObject	m_Rebirth;

	void Awake()
	{
		Instance = this;
		
		ComboAni = m_ComboEffect.GetComponent<Animation>();
	}

    // Use this for initialization
    void Start()
    {
		fUIThrill_PositionX = m_UIThrill.transform.localPosition.x;
		fUIThrill_PositionY	= m_UIThrill.transform.localPosition.y;

        m_fComboCountScale = m_Combo_Scale_Obj.transform.localScale.x;
        m_fComboBackScale = m_ComboBackLableObj.transform.localScale.x;

        m_HUDTextScore = CreateHUDText(m_ScorePos);
        m_HUDTextScore.fontSize = m_ScoreFontSize;

		m_HUDTextAddScore = CreateHUDText(m_AddScorePos);
        m_HUDTextAddScore.fontSize = m_AddScoreFontSize;
		
		SetFeverStartEffectActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

	/// <summary>
	/// Returns false while "Death_Splat" plays on the first child Animation, and true otherwise,
	/// including when no Animation is found.
	/// </summary>
	public bool IsSplatDone() {
		
		bool bResult = true;
		Animation anim = m_Effect_Splat.GetComponentInChildren<Animation>();
		if (anim != null && anim.IsPlaying("Death_Splat")) {
			bResult = false;
		}
		
		return	bResult;
	}
	
	// after effect is end, splat is turn off by animation event
	public void EndSplat() {
		m_Effect_Splat.SetActive(false);
	}
	
	/// <summary>
	/// iSign becomes the splat's local x directly, and y is kept; only child sprites named "splat2"
	/// take the colour.
	/// </summary>
	public void	Effect_Splat(int iSign, Color _color)
	{
		if(!m_Effect_Splat.activeInHierarchy) {
			m_Effect_Splat.SetActive(true);
		}
		
		SpriteRenderer[] sptRenderer = m_Effect_Splat.GetComponentsInChildren<SpriteRenderer>();
		for(int i=0;i<sptRenderer.Length;i++) {
			if(sptRenderer[i].sprite.name=="splat2") {
				sptRenderer[i].color = _color;
			}
		}

		m_Effect_Splat.transform.localPosition = new Vector2(iSign, m_Effect_Splat.transform.localPosition.y);

		Animation anim = m_Effect_Splat.GetComponentInChildren<Animation>();
        anim.Play("Death_Splat");
	}

	
	public void	PlayThrillAni(bool bSet)
	{
        m_UIThrill.SetActive(true);

        SpriteRenderer sprenderer = m_UIThrillSpriteRenderer.GetComponent<SpriteRenderer>();
        if(bSet)
        {
            m_UIThrill.transform.localPosition = new Vector2(fUIThrill_PositionX, fUIThrill_PositionY);
            int nIndex = 0;

			// The sprite array is indexed by the mode's enum value, so it needs an entry for every
			// mode that reaches here; raid rounds reuse the Bigger sprite and arena always uses
			// Normal.
			nIndex = (int)GameMode.m_Mode;
			if(GameMode.m_Mode == GameMode.eMode.BossRound_Raid)
			{
				nIndex = (int)GameMode.eMode.Bigger;
			}
            sprenderer.sprite = m_UIThrillSprite[nIndex];

            //arena setting.
            if (GameMode.GameModeSet == (int)GameModeSet.GAMEMODE_ARENA)
            {
                sprenderer.sprite = m_UIThrillSprite[(int)GameMode.eMode.Normal];
            }
        }
        else
        {
			// The last hit uses its own sprite, shown 300 units above the saved position.
			m_UIThrill.transform.localPosition = new Vector2(fUIThrill_PositionX, fUIThrill_PositionY + 300);
			sprenderer.sprite = m_UIThrillSprite_LastHit;
			
		}
        Animation anim = m_UIThrill.GetComponent<Animation>();
        anim.Play("Effect_Thrill");
    }

    // stage floor display
    // ------------------------------------------------------------------
    public void InfinityStageFloor()
    {
        // The floor shown is wave plus one, so wave 0 reads "1". Turning the object off and on
        // re-runs its enable, so the banner starts again even if it is still visible.
        m_InfinityFloor.text = string.Format("{0}", (Config.Instance.wave + 1));
        m_InfinityStageFloor.SetActive(false);
        m_InfinityStageFloor.SetActive(true);
    }

    // stage clear display
    // ------------------------------------------------------------------
    public void InfinityStageClear()
    {
        m_InfinityStageClear.SetActive(false);
        m_InfinityStageClear.SetActive(true);
    }

	public void PlayStartRoundSound()
	{
        int soundIndex = (int)GameMode.m_Mode;

        //arena setting.
        if (GameMode.GameModeSet == (int)GameModeSet.GAMEMODE_ARENA)
        {
            soundIndex = (int)GameMode.eMode.Normal;
        }

		// Checked after the arena override; a raid round passes sound index 1 instead of its own
		// enum value.
		if (soundIndex == (int)GameMode.eMode.BossRound_Raid)
			soundIndex = 1;

		SoundManager.Instance.SoundPlay ("StartRound", soundIndex);
	}
	
	
	/// <summary>
	/// _Word must be a number string: SetEffect parses it with int.Parse and the gauge with
	/// float.Parse, and either throws on other text.
	/// </summary>
	public void SetComboEffect(string _Word) {
	if(!m_ComboEffect.activeInHierarchy) {
			m_ComboEffect.SetActive(true);
		}
		
		SetEffect(_Word);
		
		m_ComboCount.text = _Word;
        PlayComboAni("combo");
		bComBom = true;
		
		UIUnitController.Instance.SetTheOneGage(float.Parse(_Word));

	}
	
	public void SetEffect(string _Word) {
		
		int iWord = int.Parse(_Word);
		float	fScale = 1.0f;
		bool bLastEffect = false;
		Color colorText = Color.yellow;
		// Scale grows by 0.02 per combo: 10 gives 1.2 and 49 gives 1.98. From 30 to 49 the top
		// turns magenta; from 50 the scale is fixed at 2.0 and the last-hit effect is turned on.
		if (iWord != 0) {
			fScale = fScale + (0.02f * iWord);
            
		}
		
		if (iWord >= 30 && iWord < 50) {
			colorText = Color.magenta;
		}
		else if(iWord >= 50) {
			fScale = 2.0f;
			colorText = Color.magenta;
			bLastEffect = true;
		}
		
		m_ComboCount.gradientTop = colorText;
		m_ComboCount.gradientBottom = Color.red;
		
		m_Combo_Scale_Obj.transform.localScale = new Vector3(fScale, fScale, fScale);
		
		m_ComboLastEffect.SetActive(bLastEffect);
	}

    /// <summary>
    /// Puts back the default yellow-to-red gradient and unit scale that SetEffect changed.
    /// </summary>
    public void SetEndComboEffect()
    {
		if(bComBom) {
			bComBom = false;
			PlayComboAni("combo_end");
			
			m_ComboCount.gradientTop = Color.yellow;
			m_ComboCount.gradientBottom = Color.red;
			
			m_Combo_Scale_Obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			m_ComboLastEffect.SetActive(false);
		}
    }
	
	public void SetScoreText(int iScore)
    {
        // Zero is never shown. Gains use m_ScoreColor and losses are red, for example -50 shows
        // "-50" in red.
        if (m_HUDTextScore != null && iScore != 0)
        {
            Color AddScoreColor;
            if (iScore > 0)
            {
                AddScoreColor = m_ScoreColor;
            }
            else
            {
                AddScoreColor = Color.red;
            }
            m_HUDTextScore.Add(iScore.ToString(), AddScoreColor, 0.1f);
        }
    }

	public void SetAddScoreText(int iScore)
	{
		if(m_HUDTextAddScore!=null && iScore!=0)
		{
			// Zero is skipped, and the text always carries a "+" prefix.
			m_HUDTextAddScore.Add("+" + iScore.ToString(), m_AddScoreColor, 0.1f);
		}
	}
	
	public void PlayComboAni(string _Word)
	{
		// Stopping first and resetting the back label means each clip starts from base scale
		// rather than mid-animation; a word other than the two cases only does the reset.
		SetCombomScale();
        switch (_Word)
        {
            case "combo":
                ComboAni.Play("combo");
                break;
            case "combo_end":
                ComboAni.Play("combo_end");
                break;
        }
    }
	
    public void SetCombomScale()
    {
        ComboAni.Stop();

        m_ComboBackLableObj.transform.localScale = new Vector3(m_fComboBackScale, m_fComboBackScale, m_fComboBackScale);
    }
	
	/// <summary>
	/// Leaves combo flags and colours alone; those are reset by SetEndComboEffect.
	/// </summary>
	public void	Clear()
	{
        //	combo
		SetCombomScale();
        m_ComboEffect.SetActive(false);
        // hit point splat
		EndSplat();

		ShowVictory(false, string.Empty);

        // hit area flash
		m_UIThrill.SetActive(false);

        // infinity mode stage clear
        // ------------------------------------------------------------------
        m_InfinityStageFloor.SetActive(false);
        m_InfinityStageClear.SetActive(false);
        // ------------------------------------------------------------------
    }

    /// <summary>
    /// Places the emitter under HUDRoot at the target's local position floored to whole units, at z
    /// -1, and scales it down tenfold. A target at (12.7, -3.2) gives (12, -4, -1).
    /// </summary>
    private HUDText CreateHUDText(Transform taget)
    {
        GameObject go = NGUITools.AddChild(HUDRoot.go, m_HUDTextPrefab);

        HUDText hudText = go.GetComponentInChildren<HUDText>();
        Vector3 pos = Vector3.zero;
        pos.x = Mathf.FloorToInt(taget.localPosition.x);
        pos.y = Mathf.FloorToInt(taget.localPosition.y);
        pos.z = -1f;
        hudText.transform.localPosition = pos;
        Vector3 scale = hudText.transform.localScale;
        scale *= 0.1f;
        hudText.transform.localScale = scale;
        return hudText;
    }

	/// <summary>
	/// Start calls this with false, so the fever effect is hidden until asked for.
	/// </summary>
	public void SetFeverStartEffectActive(bool bSet)
    {
        m_FeverStartEffect.SetActive(bSet);
    }
	
	public void	ShowFriendEffect()
	{
		m_FriendContinue.SetActive(true);
	}

	/// super skill touch button ///
	public void SuperSkill_TouchButton(bool bSet)
	{
		m_SuperSkill_TouchButton.SetActive(bSet);
	}

	/// victory text ///
	public void ShowVictory(bool show, string Text = "")
	{
		// Text is written to both labels only when showing; hiding keeps the last text.
		if(show)
		{
			m_Victory_F.text = Text;
			m_Victory_B.text = Text;
		}

		m_Victory.SetActive(show);
	}

	public void ShowTimeover()
	{
		// Plays the time-over state on its own Animator, separate from the victory banner.
		m_AnimatorSpeedModeOverTime.Play("UI_SM_Timeover");
	}

	/// ------------------------------------------------------
	
	private void SetBerserkUIAni(bool visible)
	{
		m_Capoeira_Time.SetActive(visible);
	}

	public void PlayBerserkUIAni()
	{
		// The warning banner shows at once and the blood screen follows 0.5 seconds later.
		StartCoroutine(PlayBerserkWarning(0.5f));
	}

	IEnumerator PlayBerserkWarning(float delayTime)
	{
		SetBerserkUIAni(true);
		// WaitForSeconds counts scaled time, so a slowed time scale stretches this delay in real
		// time.
		yield return new WaitForSeconds(delayTime);
		TimeScaleManager.Instance.TimeSlowEnd();
		TimeScaleManager.Instance.SetZoomEffect(false, 0, 0);
		SetBerserWarning(true);
	}

	private void SetBerserWarning(bool visible)
	{
		m_BloodScreen.SetActive(visible);
	}

	/// <summary>
	/// Hides both the banner and the blood screen.
	/// </summary>
	public void ResetBerserkUI()
	{
		SetBerserWarning(false);
		SetBerserkUIAni(false);
	}

	// for super mobs buff item effect
	public void PlayRebirthUIAni(bool visible)
	{
		// Toggles the rebirth effect object; nothing else here changes it.
		m_Rebirth.SetActive(visible);
	}

}
