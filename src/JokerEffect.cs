using UnityEngine;

public class JokerEffect : MonoBehaviour {
	
	public UIPanel mPanel;
	
	Material mtrl;
	
	// Use this for initialization
	void Start () {
		mtrl = GetComponent<UISprite>().atlas.spriteMaterial;
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector2 vOffset = new Vector2(Mathf.Cos(Time.time * 2) * 0.5f, Mathf.Sin(Time.time * 2) * 0.5f);
		
		mtrl.SetTextureOffset("_Mask", vOffset);
		
		mPanel.Refresh();
		
	}
}
