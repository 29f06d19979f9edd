/*
 * Keeps the options panel in step with the settings stored on PlayerInfo. Each click handler
 * changes a setting through PlayerInfo and then calls SetButtons, so the toggles, slider and
 * ON/OFF labels are re-read from PlayerInfo rather than from the control that was clicked.
 */
using UnityEngine;

public class UIOption : MonoBehaviour
{
	public UIToggle bgSoundToggle;
	public UILabel bgSoundLabel;
	public UIToggle effectSoundToggle;
	public UILabel effSoundLabel;
	
	public GameObject m_VibrateBG; //진동부분
	public UISlider m_vibrateSlider;
	
	public UIToggle staminaPushToggle;
	public UILabel staminaPushLabel;
	
	public UIButton m_BtnLogout;
	
	private string onStr="ON";
	private string offStr="OFF";
	
	public GameObject obj_06_Sprite_Refund;
	
	void Start()
	{
		SetButtons();
		
		//add 환불하기 기능
		obj_06_Sprite_Refund.SetActive(false);
		// The logout button is shown only while the player is online.
		m_BtnLogout.transform.gameObject.SetActive(PlayerInfo.Instance.IsOnLine);
		
	}
	
	void OnDisable()
	{
	}
	
	void SetButtons()
	{
		bgSoundToggle.value = PlayerInfo.Instance.isBGSoundOn;
		effectSoundToggle.value = PlayerInfo.Instance.isEffectSoundOn;
		
		// Stored vibration runs 0–50 and the slider runs 0–1, so a stored 25 becomes 0.5.
		m_vibrateSlider.value = PlayerInfo.Instance.m_iVibrateValue/50.0f;
		staminaPushToggle.value = PlayerInfo.Instance.isStaminaLacalPushOn;
		bgSoundLabel.text = GetText(bgSoundToggle.value);
		effSoundLabel.text = GetText(effectSoundToggle.value);
		staminaPushLabel.text = GetText(staminaPushToggle.value);
	}
	
	string GetText(bool bo)
	{
		if(bo)	return onStr;
		else return offStr;
	}
	
	//BG 사운드
	public void ClickBgSoundButton()
	{	
		PlayerInfo.Instance.SetBGSound(!PlayerInfo.Instance.isBGSoundOn);
		SetButtons();
	}
	
	
	//이팩트 사운드
	public void ClickEffSoundButton()
	{	
		PlayerInfo.Instance.SetEffectSoundOn(!PlayerInfo.Instance.isEffectSoundOn);
		SetButtons();
	}

	//진동 관련  
	public void SetVibrate()
	{	
		// Reverse mapping truncates toward zero, so a slider value of 0.37 is stored as 18.
		PlayerInfo.Instance.m_iVibrateValue = (long)(m_vibrateSlider.value*50);
		PlayerInfo.Save();
		NativeManager.Instance.Vibrate(PlayerInfo.Instance.m_iVibrateValue);
	}
	//add 스태미너 푸시 설정
	public void ClickStaminaLacalPushButton()
	{
		PlayerInfo.Instance.isStaminaLacalPushOn = !PlayerInfo.Instance.isStaminaLacalPushOn;
		PlayerInfo.Save();
		
		SetButtons();
		
		// Turning the push on sends the stored GCMID, and turning it off sends an empty ID.
		if(PlayerInfo.Instance.isStaminaLacalPushOn == true){
			//SEND
			PlayerInfo.Instance.SendPushID(PlayerInfo.Instance.GCMID);
		}else{
			//delete in server
			PlayerInfo.Instance.SendPushID(string.Empty);
		}
		
	}
	
	public void ClickRestore()
	{
		UIManager.ShowWaitMessage( true,false);
		IABManager.RestoreCompletedTransactions();
	}
}
