using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Base of the game's windows. A window is hidden by moving it far off-screen, not by
/// deactivating it, so it can still be found by name (e.g. "LoseWindowRevive") while closed.
/// Awake remembers where the window was placed in the scene and hides it; Show brings it back.
/// </summary>
public class DialogWindow : MonoBehaviour
{
	/// <summary>
	/// Local position of a hidden window, far outside any camera's view.
	/// </summary>
	private static readonly Vector3 HiddenPosition = new Vector3 (10000, 10000, 10000);

	/// <summary>
	/// Optional OK button: raises OnOk, then closes the window.
	/// </summary>
	public tk2dUIItem OkButton;

	/// <summary>
	/// Optional close button: closes the window.
	/// </summary>
	public tk2dUIItem CloseButton;

	/// <summary>
	/// Raised when the OK button is clicked, before the window closes.
	/// </summary>
	public event Action OnOk;

	/// <summary>
	/// Raised when the window has been closed.
	/// </summary>
	public event Action OnClose;

	/// <summary>
	/// Raised when the window has been opened.
	/// </summary>
	public event Action OnOpenComplete;

	/// <summary>
	/// Local position the window was placed at in the scene; Show puts it back there.
	/// </summary>
	private Vector3 shownPosition;

	private bool isPositionSaved;

	/// <summary>
	/// Counts Show and Close calls, so a delayed step left over from an earlier call is dropped.
	/// </summary>
	private int version;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected void Awake ()
	{
		// Shown before it woke: it stays where Show put it.
		if (isPositionSaved)
		{
			return;
		}
		SavePosition ();
		transform.localPosition = HiddenPosition;
	}

	/// <summary>
	/// Wires the OK and close buttons. Subclasses with their own Start call base.Start().
	/// </summary>
	protected void Start ()
	{
		if (OkButton != null)
		{
			OkButton.OnClick += () =>
			{
				if (OnOk != null)
				{
					OnOk ();
				}
				Close ();
			};
		}

		if (CloseButton != null)
		{
			CloseButton.OnClick += () =>
			{
				Close ();
			};
		}
	}

	/// <summary>
	/// Opens the window at once.
	/// </summary>
	public void Show ()
	{
		Show (0);
	}

	/// <summary>
	/// Moves the window back into view and raises OnOpenComplete after the given seconds (at once
	/// for 0).
	/// </summary>
	/// <param name="time">Seconds before OnOpenComplete.</param>
	public virtual void Show (float time)
	{
		SavePosition ();
		transform.localPosition = shownPosition;
		After (time, RaiseOpenComplete);
	}

	/// <summary>
	/// Closes the window at once.
	/// </summary>
	public void Close ()
	{
		Close (0);
	}

	/// <summary>
	/// Moves the window out of view after the given seconds (at once for 0) and raises OnClose.
	/// </summary>
	/// <param name="time">Seconds before the window goes.</param>
	public void Close (float time)
	{
		SavePosition ();
		After (time, Hide);
	}

	/// <summary>
	/// Runs the step after the given seconds (at once for 0), unless Show or Close is called
	/// again before then.
	/// </summary>
	/// <param name="time">Seconds to wait.</param>
	/// <param name="step">What to do then.</param>
	private void After (float time, Action step)
	{
		version++;
		if (time > 0)
		{
			var sequence = new Sequence ();
			sequence.AppendInterval (time);
			sequence.AppendCallback (Delayed, version, step);
			sequence.Play ();
		}
		else
		{
			step ();
		}
	}

	/// <summary>
	/// Remembers the window's scene position the first time it is needed.
	/// </summary>
	private void SavePosition ()
	{
		if (!isPositionSaved)
		{
			shownPosition = transform.localPosition;
			isPositionSaved = true;
		}
	}

	/// <summary>
	/// Delayed step of After; the parameters are the version the call had and the step.
	/// </summary>
	/// <param name="param">Tween event carrying the version and the step.</param>
	private void Delayed (TweenEvent param)
	{
		if (this == null || (int)param.parms [0] != version)
		{
			return;
		}
		((Action)param.parms [1]) ();
	}

	private void RaiseOpenComplete ()
	{
		if (OnOpenComplete != null)
		{
			OnOpenComplete ();
		}
	}

	/// <summary>
	/// Moves the window out of view and raises OnClose.
	/// </summary>
	private void Hide ()
	{
		transform.localPosition = HiddenPosition;
		if (OnClose != null)
		{
			OnClose ();
		}
	}
}
