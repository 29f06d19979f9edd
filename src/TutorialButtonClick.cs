// Put on the button that the tutorial highlights: clicking it moves the tutorial on.
using UnityEngine;

public class TutorialButtonClick : MonoBehaviour
{
	void OnClick()
	{
		TutorialUICustom.Instance.CheckTut();
	}
}
