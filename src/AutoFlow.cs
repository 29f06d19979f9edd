/*
 * Scrolls an NGUI scroll view vertically by itself: while content overflows, the vertical drag
 * amount ping-pongs between 0 and 1, and otherwise it is held at 0.
 */
using UnityEngine;

public class AutoFlow : MonoBehaviour
{
    private UIScrollView scrollView;

    public float speed = 1f;
    // Use this for initialization
    void Start ()
    {
        scrollView = GetComponent<UIScrollView>();

        if (scrollView != null)
        {
            scrollView.movement = UIScrollView.Movement.Vertical;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {

        if (scrollView.shouldMoveVertically)
        {
            // The speed value scales the period. With speed 2, PingPong gets Time.time/4, so one
            // sweep from 0 to 1 takes four seconds.
            float value = Mathf.PingPong(Time.time / speed * 0.5f, 1f);

            scrollView.SetDragAmount(0f, value, false);
        }
        else
        {
            scrollView.SetDragAmount(0f, 0f, false);
        }
    }
}
