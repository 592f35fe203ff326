/*
 * Toggles SoundManager mute on each click of this object's tk2dUIItem and swaps the child sprite
 * to match.
 */
using UnityEngine;

public class SoundButtonScript : MonoBehaviour
{
	private tk2dUIItem button;
	private tk2dSlicedSprite sprite;

	/// <summary>
	/// Starts true, so the first click always mutes, whatever isMute held before.
	/// </summary>
	private bool state = true;

	void Start ()
	{
		button = GetComponent<tk2dUIItem> ();
		sprite = GetComponentInChildren<tk2dSlicedSprite> ();

		button.OnClick += () =>
		{
			if (state)
			{
				SoundManager.SharedManager.isMute = true;
				sprite.SetSprite ("sound-off");
			}
			else
			{
				SoundManager.SharedManager.isMute = false;
				sprite.SetSprite ("sound-on");
			}

			state = !state;
		};
	}

	void Update ()
	{
	
	}
}
