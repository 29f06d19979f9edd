/*
 * At start, gives every Renderer under this object, inactive ones included, the same sorting layer
 * and order.
 */
using UnityEngine;

public class SpriteOrder : MonoBehaviour {

	public int order = 0;
	public string layer = "Foreground";
	void Start () {
		var renderers = gameObject.GetComponentsInChildren<Renderer> (true);
		foreach(var r in renderers){
			r.sortingLayerName = layer;
			r.sortingOrder = order;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
