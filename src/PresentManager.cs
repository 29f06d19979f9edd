using UnityEngine;

public class PresentManager : MonoBehaviour 
{
	public static PresentManager Instance = null;
	
	public enum ePresentType
	{
		DailyPoint = 0,				//일일 출석 선물
		FriendWinPoint,				//친구 승리 등록 선물
		StaminaGiftPoint,			//스테미나 선물
		InvitePoint,				//게임 초대 성공 선물
		ItemBuyMoneyPoint,			//게임머니 아이템 구매 선물
		ItemBuyCashPoint,			//캐시 아이템 구매 선물
		UsePoint,                   //구입포인트
	};
	
	public ePresentType m_PresentType;
	
	// Use this for initialization
	void Start () 
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}	
}
