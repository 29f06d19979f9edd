using UnityEngine;

public class UI_ShopItem_EnchantWait : MonoBehaviour
{
    public UI_ShopItem_Enchant m_UI_ShopItem_Enchant;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnDisable()
    {
        m_UI_ShopItem_Enchant.EnchantUIResult();
    }
}
