/*
 * Shows animated banner text for skills, combo counts and kill streaks, and is reached through the
 * static Instance set in Awake. SetLabel writes one string to three labels and colours them by
 * label type, then SetAni shows the bar and restarts the "FlyIn" animation at a speed picked from
 * the time scale. ComboFlyIn and KillStreakFlyIn react only to exact milestone counts, and each
 * milestone also adds bonus score. Every frame, Update speeds any running animation to its end
 * while a fatality zooms the camera in or a special attack is active.
 */
using UnityEngine;

public class UIFlyIn : MonoBehaviour
{
  public static UIFlyIn Instance;

  public enum eLabelType
  {
    Skill,
    Nomal,
  }


  /// <summary>
  /// Counters that the Clear_* methods reset to zero.
  /// </summary>
  public int         m_iBall_Count   = 0;
  public int         m_iRange_Streak = 0;

  public UILabel     Left_Label;
  public UILabel     Right_Label;
  public UILabel     Front_Label;   

  public GameObject  m_BarObj;
  public Animation   m_Ani;
  public eLabelType  m_LabelType = eLabelType.Skill;

  
  
  private bool       m_bActive      = true; 
  private bool       m_bShow_Bar    = true;
  private bool       m_bStay_On_Screen;
  private bool       m_bBar_Behind;

  private float      m_fCounter      = 10.0f;
  private float      m_fScale        = 0.3f;
  private float      m_fScale2;
  /// <summary>
  /// Banner position; the Fly_in overloads overwrite Y (577 or 165) but leave X at 640.
  /// </summary>
  private float      Y = 435.0f;
  private float      X = 640.0f;

  private string     m_Text;

  private string     m_Say        = string.Empty;
   
  void Awake()
  {
    Instance = this;
    m_Ani    = gameObject.GetComponentInChildren<Animation>();
  }

  void Update()
  {
    if (GameManager.Instance != null)
    {
      // && binds tighter than ||, so this reads (fatality active and camera size under 2.5) or the
      // special attack is active; the second case alone is enough to cut the banner short.
      if (GameManager.Instance.m_Hero.m_IsFatalityActive && TimeScaleManager.Instance.CameraSize < 2.5f ||
          SpecialAttackManager.Instance.IsTheOneActive)
      {
        StopFlyIn();
      }
    }
  }

  /// <summary>
  /// Only records the text, say string and stay flag, moves Y and turns off m_bShow_Bar; it starts
  /// no animation.
  /// </summary>
  public void Fly_in(string text,string say,bool stay_on_screen)
  {
    m_Text = text;
    m_Say  = say;
    m_bStay_On_Screen = stay_on_screen;
    Y              = 577.0f;  // X is Fixed  
    m_bShow_Bar    = false;

  }

  /// <summary>
  /// The same text goes to all three labels so they draw as one layered banner. Nomal gives a
  /// yellow-to-red gradient and Skill gives green-to-black; any other value would leave both
  /// colours at new Color(), which is all zero.
  /// </summary>
  public void SetLabel(string text , eLabelType Type)
  { 
    Left_Label.text  = text; 
    Right_Label.text = text; 
    Front_Label.text = text;

    Color Top    = new Color();
    Color Bottom = new Color();

    switch (Type)
    {
        case eLabelType.Nomal:
          Top    = Color.yellow;
          Bottom = Color.red;
          break;
        case eLabelType.Skill:
          Top    = Color.green;
          Bottom = Color.black;
          break;
    }
    
    Left_Label.gradientTop     =  Top;
    Left_Label.gradientBottom  =  Bottom;
    Right_Label.gradientTop    =  Top;
    Right_Label.gradientBottom =  Bottom;
    Front_Label.gradientTop    =  Top;
    Front_Label.gradientBottom =  Bottom;
  }

  /// <summary>
  /// Does nothing while the object is inactive in the hierarchy. The side labels are scaled to 2.5
  /// and the front label to 1.0, so the side copies draw larger behind it.
  /// </summary>
  public void Fly_In_Skills(string text)
  {
    if (gameObject.activeInHierarchy)
    {
      m_LabelType = eLabelType.Skill;
      SetLabel(text, m_LabelType);
      Left_Label.transform.localScale   = new Vector2(2.5f, 2.5f);
      Right_Label.transform.localScale  = new Vector2(2.5f, 2.5f);
      Front_Label.transform.localScale = new Vector2(1.0f, 1.0f);

      // "Heal" passes false to SetAni, so its banner keeps the normal speed even in slow motion.
      if (text == "Heal")
        SetAni(false);
      else
        SetAni(true);
    }
  }

  /// <summary>
  /// Unlike Fly_In_Skills, this has no activeInHierarchy check, and all three labels share the
  /// caller's scale.
  /// </summary>
  public void Fly_In_Streak(string text, float scale)
  {
    m_LabelType = eLabelType.Nomal;
    SetLabel(text, m_LabelType);
    Left_Label.transform.localScale = new Vector2(scale, scale);
    Right_Label.transform.localScale = new Vector2(scale, scale);
    Front_Label.transform.localScale = new Vector2(scale, scale);

    SetAni(true);
  }


  public void Fly_in(string text)
  {
    m_Text = text;
    Y      = 165.0f;  // X is Fixed
  }

  /// <summary>
  /// Turns the bar back on, since ClearFlyIn hides it, then stops any FlyIn already running so the
  /// new one starts from the beginning.
  /// </summary>
  void SetAni(bool bSet = true)
  {
    if (!m_BarObj.activeInHierarchy)
    {
      m_BarObj.SetActive(true);
    }

    if (m_Ani.IsPlaying("FlyIn"))
    {
      m_Ani.Stop();
    }

    // Base speed is a little over 2; at 60 fps unscaledDeltaTime is about 0.0167, which gives
    // about 2.03. When the game runs at time scale 0.9 or lower and bSet is true, the speed
    // becomes 10 instead.
    float fAniSpeed = 2.0f + 2.0f * Time.unscaledDeltaTime;

    if (Time.timeScale <= 0.9f && bSet)
    {
      fAniSpeed = 10.0f;
    }

    m_Ani["FlyIn"].speed = fAniSpeed;
    m_Ani.Play("FlyIn");
  }

 
  /// <summary>
  /// Sets the speed very high rather than calling Stop, so the animation still plays through to its
  /// last frame. Update calls this every frame while the blocking condition holds.
  /// </summary>
  void StopFlyIn()
  {
    if (m_Ani.IsPlaying("FlyIn"))
    {
      m_Ani["FlyIn"].speed = 100.0f;
    }
  }

  public  void ClearFlyIn()
  {
    Left_Label.text   = string.Empty;
    Right_Label.text  = string.Empty;
    Front_Label.text  = string.Empty;
    m_BarObj.SetActive(false);
  }

  /// <summary>
  /// Skipped while a bonus is being set up or is active, or while the special attack runs. Only 5,
  /// 10, 15, 20 and 25 show a banner; for example, 10 gives "ULTRA COMBO" at scale 2.7 and adds 50
  /// bonus score. Any other count does nothing.
  /// </summary>
  public void ComboFlyIn(int iComboCount)
  {
    if (!BonusManager.IsSetup && !BonusManager.IsActive && !SpecialAttackManager.Instance.IsTheOneActive)
    {
      string text = null;

      float fScale     = 0.0f;
      float fBonusScore = 0.0f;

      if (iComboCount == 5)
      {
        text        = "SUPER COMBO";
        fScale       = 2.6f;
        fBonusScore = 25.0f;
      }

      if (iComboCount == 10)
      {
        text        = "ULTRA COMBO";
        fScale       = 2.7f;
        fBonusScore = 50.0f;
      }

      if (iComboCount == 15)
      {
        text        = "MASTER COMBO";
        fScale       = 2.8f;
        fBonusScore = 100.0f;
      }

      if (iComboCount == 20)
      {
        text        = "GODLY COMBO";
        fScale       = 2.9f;
        fBonusScore = 250.0f;
      }

      if (iComboCount == 25)
      {
        text        = "IMPOSSIBLE COMBO";
        fScale       = 3.0f; 
        fBonusScore = 500.0f;
      }

      if (iComboCount == 5 || iComboCount == 10 || iComboCount == 15 || iComboCount == 20 || iComboCount == 25)
      {
        Fly_In_Streak(text, fScale);
        RewardManager.Instance.AddBonusScore(fBonusScore);
      }
    }
  }

  /// <summary>
  /// Same gating as ComboFlyIn. The bonus score equals the kill count, and only 10, 25, 50, 100,
  /// 250 and 500 show a banner; for example, 50 shows "KILL STREAK 50" at scale 2.8 and adds 50.
  /// </summary>
  public  void KillStreakFlyIn(int iKillCount)
  {
      if (!BonusManager.IsSetup && !BonusManager.IsActive && !SpecialAttackManager.Instance.IsTheOneActive)
      {
      string text           = "KILL STREAK ";
  
      float fScale     = 0.0f;
      float fBonusScore = iKillCount;

      if (iKillCount == 10)
      {
        fScale = 2.6f ;
      }

      if (iKillCount == 25)
      {
        fScale = 2.7f;
      }

      if (iKillCount == 50)
      {
        fScale = 2.8f;
      }

      if (iKillCount == 100)
      {
        fScale = 2.9f;
      }

      if (iKillCount == 250)
      {
        fScale = 3.0f;
      }

      if (iKillCount == 500)
      {
        fScale = 3.1f;
      }

      if (iKillCount == 10 || iKillCount == 25 || iKillCount == 50 || iKillCount == 100 || iKillCount == 250 || iKillCount == 500)
      {
        Fly_In_Streak(text + iKillCount.ToString(), fScale);
        RewardManager.Instance.AddBonusScore(fBonusScore);
      }
    }
  }

  public void Clear_Ball_Count()
  {
    m_iBall_Count = 0;
  }

  public void Clear_Range_Streak_Count()
  {
    m_iRange_Streak = 0;
  }
}
