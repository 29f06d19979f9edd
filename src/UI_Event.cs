/*
 * In Start, shows or hides a daily-event badge depending on whether DaliyEventManager reports the
 * event for dayType as active, and writes the event factor to both labels.
 */
using UnityEngine;

public class UI_Event : MonoBehaviour
{
	public DaliyEventManager.eDaliyEventType dayType;
	public UILabel text;
	public UILabel textShadow;

	// Use this for initialization
	void Awake ()
	{
	}

	void Start()
	{
		if (DaliyEventManager.Instance.IsDaliyEventActive(dayType))
		{
			gameObject.SetActive(true);

			if (text != null)
			{
				float fDaliyEventFactor = DaliyEventManager.Instance.GetFactor();
				// A factor below 1 reads as a percent, so 0.5 gives 50%; any other factor reads as
				// a multiplier, so 2 gives x 2.
				text.text = (fDaliyEventFactor < 1 ? string.Format("{0}%", fDaliyEventFactor * 100) : string.Format("x {0}", fDaliyEventFactor));
			}

			if (textShadow != null)
			{
				float fDaliyEventFactor = DaliyEventManager.Instance.GetFactor();
				textShadow.text = (fDaliyEventFactor < 1 ? string.Format("{0}%", fDaliyEventFactor * 100) : string.Format("x {0}", fDaliyEventFactor));
			}
		} else {
			gameObject.SetActive(false);
		}
	}
}
