using UnityEngine;
using HttpNetwork;

public class UINickName : MonoBehaviour
{
	public UIInput m_Nick;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{	
		m_Nick.text =PlayerInfo.Instance.m_Nickname;
	}
	
	public void OnClickNickName()
	{
		if(string.IsNullOrEmpty(m_Nick.text)==true)
		{
			UIManager.PopupDialog.OpenOneBtnPopup(  Locale.Get("~NickNameEmpty"),null);
		}
		else
		{
			gameObject.SetActive(false);//서버연결통신안되거나 갱신실패하면, 다시 누를수있도록 처리;
			PlayerInfo.Instance.ChangeNickname(m_Nick.text, (p, success) => {
				if(success) {
					UI_OPMainLobby_Character.Instance.SetNickName();
				}else{
					UIManager.PopupDialog.OpenOneBtnPopup( p.LOCALIZED_ERROR_MESSAGE ,null);
					gameObject.SetActive(true);
				}
			});
		}
	}
	
}
