/*
 * Each time OnTimer fires, shows the Timer's elapsed time (Time.time minus its start time) in the
 * label on the same object.
 */
using UnityEngine;

[RequireComponent( typeof( Timer ), typeof( UILabel ) )]
public class NGUITimer : MonoBehaviour
{
	private Timer timer;
	private UILabel label;
	
	private void Awake()
	{
		timer = GetComponent<Timer>();
		timer.OnTimer += timer_OnTimer;
		label = GetComponent<UILabel>();
	}

	private void timer_OnTimer()
	{
		label.text = timer.CurrentTime.ToString();
	}
}
