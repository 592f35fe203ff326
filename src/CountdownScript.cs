using System;
using UnityEngine;

public class CountdownScript : MonoBehaviour 
{
	private PersonController controller;
	private tk2dTextMesh text;
	private int second = -1;
	public bool isTick = true;

	// Use this for initialization
	void Start () 
	{
		controller = (PersonController)FindObjectOfType(typeof(PersonController));
		text = gameObject.GetComponent<tk2dTextMesh>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isTick == false)
			return;
		TimeSpan t = TimeSpan.FromSeconds(controller.LevelCountDown);
		// The text is rebuilt only when the whole-second part changes, not on every frame.
		if (second != t.Seconds) 
		{
			second = t.Seconds;
			text.text = String.Format("{0:0}:{1:00}", t.Minutes, t.Seconds);
			text.Commit();
		}
		if (controller.LevelCountDown < 0) 
		{
			GameObject.Find("LoseWindowRevive").GetComponent<LoseDialogWindow>().Show();
			// With the countdown pushed to 999, the check above fails on the next frame, so the
			// dialog is not shown twice.
			controller.LevelCountDown = 999f;
			// The seconds of 999 are taken as shown, so the next frame keeps "0:00" on screen.
			second = TimeSpan.FromSeconds(controller.LevelCountDown).Seconds;
			text.text = "0:00";
			text.Commit();
		}
	}
}
