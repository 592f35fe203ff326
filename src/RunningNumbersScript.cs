using UnityEngine;

/// <summary>
/// Counts the text mesh on this object up from 0 to a number. The count runs on real time
/// (Time.realtimeSinceStartup) because the result windows that use it pause the game.
/// </summary>
public class RunningNumbersScript : MonoBehaviour
{
	/// <summary>
	/// Seconds of real time the count takes.
	/// </summary>
	public float Duration = 1f;

	private tk2dTextMesh text;
	private int target;
	private float startTime;
	private bool isRunning;
	private int shown;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		text = GetComponent<tk2dTextMesh> ();
	}

	/// <summary>
	/// Starts counting from 0 to n. It takes a parameter, so the engine does not call it; the
	/// windows do.
	/// </summary>
	/// <param name="n">The number the count ends on.</param>
	public void Start (int n)
	{
		if (text == null)
		{
			text = GetComponent<tk2dTextMesh> ();
		}
		target = n;
		startTime = Time.realtimeSinceStartup;
		isRunning = true;
		SetValue (0);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		if (!isRunning)
		{
			return;
		}

		float progress = Duration > 0 ? (Time.realtimeSinceStartup - startTime) / Duration : 1f;
		if (progress >= 1f)
		{
			isRunning = false;
			SetValue (target);
			return;
		}

		int value = (int)(target * progress);
		if (value != shown)
		{
			SetValue (value);
		}
	}

	/// <summary>
	/// Shows the value on the text mesh.
	/// </summary>
	/// <param name="value">Value.</param>
	private void SetValue (int value)
	{
		shown = value;
		if (text == null)
		{
			return;
		}
		text.text = value.ToString ();
		text.Commit ();
	}
}
