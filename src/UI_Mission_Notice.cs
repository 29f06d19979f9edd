/*
 * Shows a short notice with an icon and text by playing the "NoticeMission" animation; Start
 * publishes this component through the static Instance, so Instance is null until Start has run.
 */
using UnityEngine;

public class UI_Mission_Notice : MonoBehaviour
{
    public static UI_Mission_Notice Instance;
    public UISprite m_Icon;
    public UILabel m_Text;

    public Animation _Ani;


    #region MonoBehaviour
    void Start() 
    {	
        Instance = this;	
    }
	
    void Update() 
    {
	}

    void OnDisable() 
    {	
	}

    void OnEnable() 
    {
	}
    #endregion

    public void Show_MissionNotice(string Icon, string Desc)
    {
        m_Icon.spriteName = Icon;
        m_Text.text = Desc;

        _Ani.Play("NoticeMission");
    }

}
