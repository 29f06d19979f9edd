/*
 * Score display: ShowTotScore sets the total and replays the added-score animation, faster while
 * special attacks run; Instance is assigned in Start.
 */
using UnityEngine;

public class UIScore : MonoBehaviour
{
    public static UIScore Instance;

    public UILabel Tot_Score;
    public UILabel Add_Score;

    public Animation Ani_AddScore;

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowTotScore(string _TotScore, string _AddScore)
    {
        // A zero or empty addition skips the animation and shows a total of 0.
        if (_AddScore != "0" && _AddScore != string.Empty)
        {
            Tot_Score.text = _TotScore;
            if (Ani_AddScore.IsPlaying("add_score"))
                Ani_AddScore.Stop();

            // At 60 frames per second deltaTime is about 0.0167, giving a speed of about 2.03;
            // either special mode sets 10.
            float val = 2f + 2f * Time.unscaledDeltaTime;

            if (SpecialAttackManager.Instance.IsTheOneActive)
            {
                val = 10f;
            }
            else if(GameManager.Instance.m_Hero.m_IsDelayedStrikeActive)
            {
				val = 10f;
			}

            Ani_AddScore["add_score"].speed = val;

            Ani_AddScore.Play("add_score");
        }
        else
            Tot_Score.text = "0";
    }
}
