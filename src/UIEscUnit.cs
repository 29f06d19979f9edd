using UnityEngine;
using System.Collections.Generic;

public class UIEscUnit : MonoBehaviour {

    public static List<UIEscUnit> ListEscControll = new List<UIEscUnit>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        ListEscControll.Add(this);
    }

    void OnDisable()
    {
        ListEscControll.Remove(this);
    }

    public void Use()
    {
        gameObject.SendMessage("OnClick");
    }
}
