/*
 * Each time the Countdown on the same object raises OnTimer, copies its current time into the
 * label on that object.
 */
using UnityEngine;

[RequireComponent( typeof( UILabel ), typeof( Countdown ) )]
public class NGUICountdown : MonoBehaviour
{
	private Countdown countdown;
	private UILabel label;

	private void Awake()
	{
		countdown = GetComponent<Countdown>();
		countdown.OnTimer += countdown_OnTimer;
		label = GetComponent<UILabel>();
	}

	private void countdown_OnTimer()
	{
		label.text = countdown.CurrentTime.ToString();
	}
}
