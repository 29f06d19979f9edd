using UnityEngine;

public class CheckTheOneFlick : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnDrag()
	{	
		if(UICamera.currentTouch.totalDelta.y > Screen.height * 0.1f)
		{
			UIUnitController.Instance.StartTheOne();
		}
	}
}
