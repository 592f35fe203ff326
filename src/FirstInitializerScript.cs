/*
 * Sets up the game on launch. Awake picks the tk2d sprite platform from the screen height. Start
 * loads a language pack once, then sets up achievements, background music and a 60 fps target. It
 * then loads IntroLevel on the very first run and LevelName on every later run, after a 3-second
 * wait.
 */
using AssemblyCSharp;
using UnityEngine;
using System.Collections;

public class FirstInitializerScript : MonoBehaviour
{
	public string LevelName;

	void Awake()
	{	
		var height = Screen.height;
		// For example, a height of 720 falls through to "2x", 1080 or more gives "4x", and 480 or
		// less gives "1x".
		if (height >= 1080) 
		{
			tk2dSystem.CurrentPlatform = "4x";
		} else if (height <= 480) 
		{
			tk2dSystem.CurrentPlatform = "1x";
		} else 
		{
			tk2dSystem.CurrentPlatform = "2x";
		}
		Debug.Log ("Height: " + height);
	}
	// Use this for initialization
	void Start () 
	{
		if (!LanguageManager.PackLoaded) {
			// A Russian system language loads the Russian pack; any other language loads English.
			switch (Application.systemLanguage) {
			case SystemLanguage.Russian:
				LanguageManager.LoadLanguageFile(Language.Russian);
				break;
			default:
				LanguageManager.LoadLanguageFile(Language.English);
				break;
			}
		}
		SocialAchievementLoader.SaveAchievements ();
		SoundManager.SharedManager.BackgroundVolume = 0.2f;
		SoundManager.SharedManager.PlayBackground ("intro");
		Application.targetFrameRate = 60;
		// Only whether the key exists is checked, so the stored value 0 does not matter.
		if (!PlayerPrefs.HasKey ("FirstLoad")) {
			StartCoroutine (Loader ("IntroLevel"));
			PlayerPrefs.SetInt("FirstLoad", 0);
		} else {
			StartCoroutine (Loader (LevelName));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Loader(string name) 
	{
		// WaitForSeconds uses scaled time, so the wait lasts 3 seconds of game time.
		yield return new WaitForSeconds (3);
		Application.LoadLevel (name);
	}
}
