using UnityEngine;

/// <summary>
/// One-line message bar. A message stays for the given number of seconds of real time, so it
/// also clears while the game is paused (Time.timeScale 0).
/// </summary>
public class StatusBar : MonoBehaviour
{
	/// <summary>
	/// The bar of the current scene.
	/// </summary>
	public static StatusBar SharedBar;

	/// <summary>
	/// The text mesh the message is shown on. When unset, the one on this object is used.
	/// </summary>
	public tk2dTextMesh Text;

	/// <summary>
	/// Real time (Time.realtimeSinceStartup) at which the message is cleared.
	/// </summary>
	private float hideTime;

	/// <summary>
	/// Whether a message is on the bar.
	/// </summary>
	private bool isShown;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		SharedBar = this;
		if (Text == null)
		{
			Text = GetComponent<tk2dTextMesh> ();
		}
	}

	/// <summary>
	/// Shows the message and clears it after the given seconds of real time. A new message
	/// replaces the one shown and restarts the time.
	/// </summary>
	/// <param name="status">Kind of message.</param>
	/// <param name="message">Text to show.</param>
	/// <param name="seconds">Seconds of real time the message stays.</param>
	public void ShowBar (BarStatus status, string message, float seconds)
	{
		Debug.Log ("StatusBar " + status + ": " + message);
		SetText (message);
		hideTime = Time.realtimeSinceStartup + seconds;
		isShown = true;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		if (isShown && Time.realtimeSinceStartup >= hideTime)
		{
			isShown = false;
			SetText (string.Empty);
		}
	}

	/// <summary>
	/// Puts the text on the text mesh and commits it.
	/// </summary>
	/// <param name="message">Text.</param>
	private void SetText (string message)
	{
		if (Text == null)
		{
			return;
		}
		Text.text = message;
		Text.Commit ();
	}
}
