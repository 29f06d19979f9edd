/*
 * Spawns blood and fist effects through EffectPool on a timer. On-screen buttons change the count,
 * nearly pause time, swap sprite shaders between the normal and mobile sets, and pick the fist
 * prefab with or without an Animator. Start lifts the vSync and frame-rate caps.
 */
using UnityEngine;

public class MobileShaderTest :MonoBehaviour {
	public GameObject m_blood;
	public GameObject m_fist;
	public GameObject m_fistNoAnimator;
	float time =0.0f;

	private int count = 1;
	private bool mobileShader = false;
	private bool noAnimator = true;

	public Shader[] mobile;
	public Shader[] normal;

	void Start(){
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = -1;
	}
	void Update(){
		if(time < Time.time)
		{
			// The timer advances 0.1 s per batch, so count spawns of each kind happen every 0.1 s
			// of game time; any lag is caught up at one batch per frame.
			time+= .1f;
			for(int i =0; i< count; i++){
				EffectPool.Instantiate(m_blood, Random.insideUnitCircle * 1.0f,Quaternion.identity);
				if(noAnimator){
					var fist = EffectPool.Instantiate (m_fistNoAnimator, Random.insideUnitCircle * 1.0f, Quaternion.identity);
				}else{
					EffectPool.Instantiate(m_fist, Random.insideUnitCircle * 1.0f, Quaternion.identity);
				}
			}
		}
	}
	void OnGUI(){
		int space = 10;
		var height =GUILayout.Height (50);
		GUILayout.Space (space);
		if(GUILayout.Button ("Add", height)){
			count+= 10;
		}
		GUILayout.Space (space);
		if(GUILayout.Button ("Subtract", height)){
			// count can drop to zero or below, and then the loop spawns nothing.
			count-= 10;
		}
		if(GUILayout.Button ("Pause", height)){
			if(Time.timeScale !=1.0f){
				Time.timeScale = 1.0f;
			}else{
				Time.timeScale = 0.001f;
			}
		}
		GUILayout.Space (space);
		if(GUILayout.Button ("ToggleShader", height)){
			//Toggle Shader
			mobileShader = !mobileShader;
			var gameObjectList = new GameObject[]{m_fist, m_blood};
			object[] arguswitch = new object[2];
			// Entry 0 holds the shaders to search for and entry 1 their replacements, matched by
			// index, so normal and mobile must line up entry for entry.
			if(mobileShader){
				arguswitch[0] = normal;
				arguswitch[1] = mobile;
			}else{
				arguswitch[1] = normal;
				arguswitch[0] = mobile;
			}
			foreach(var go in gameObjectList){
				var renderers =  go.GetAllComponentsInChildren<SpriteRenderer>();
				foreach(var r in renderers){
					Shader[] findList = arguswitch[0] as Shader[];
					Shader[] replaceList = arguswitch[1] as Shader[];
					for(int i=0; i< findList.Length; i++){
						if(r.sharedMaterial.shader.Equals(findList[i])){
							// This edits the shared material, so every renderer using it switches,
							// spawned copies included.
							r.sharedMaterial.shader = replaceList[i];
						}
					}
				}
			}
		}
		GUILayout.Label(string.Format("mobileShader:{0}", mobileShader));
		GUILayout.Space (space);
		if(GUILayout.Button ("ToggleAnimator", height)){
			noAnimator = !noAnimator;
		}
		GUILayout.Label(string.Format("noAnimator:{0}", noAnimator));
	}
}
