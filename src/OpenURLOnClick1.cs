/*
 * On click, passes url to Application.OpenURL unless it is null or empty.
 */
using UnityEngine;

public class OpenURLOnClick1 : MonoBehaviour
{
    public string url;

	void OnClick ()
	{
		if (!string.IsNullOrEmpty(url))
			Application.OpenURL(url);
	}
}
