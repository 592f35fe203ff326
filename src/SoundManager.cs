using UnityEngine;

/// <summary>
/// Plays the background music. One manager lives for the whole game: it is kept across scene
/// loads, and a second one (when its scene is loaded again) removes itself.
/// </summary>
public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// The manager in use.
	/// </summary>
	public static SoundManager SharedManager;

	/// <summary>
	/// The clips that can be played, looked up by name.
	/// </summary>
	public AudioClip[] Clips;

	/// <summary>
	/// Volume the background music plays at, 0 to 1.
	/// </summary>
	public float BackgroundVolume = 1f;

	/// <summary>
	/// The source the music plays on.
	/// </summary>
	private AudioSource source;

	private bool mute;

	/// <summary>
	/// Gets or sets a value indicating whether the sound is off. Takes effect at once.
	/// </summary>
	/// <value><c>true</c> if muted; otherwise, <c>false</c>.</value>
	public bool isMute
	{
		get
		{
			return mute;
		}
		set
		{
			mute = value;
			if (source != null)
			{
				source.mute = value;
			}
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		if (SharedManager != null && SharedManager != this)
		{
			Destroy (gameObject);
			return;
		}

		SharedManager = this;
		DontDestroyOnLoad (gameObject);

		source = GetComponent<AudioSource> ();
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource> ();
		}
		source.mute = mute;
	}

	/// <summary>
	/// Plays the clip of that name looped at BackgroundVolume. The clip already playing goes on
	/// without restarting; only its volume is set.
	/// </summary>
	/// <param name="name">Clip name.</param>
	public void PlayBackground (string name)
	{
		AudioClip clip = FindClip (name);
		if (clip == null)
		{
			Debug.LogWarning ("SoundManager: no clip named " + name);
			return;
		}

		source.loop = true;
		source.volume = BackgroundVolume;
		source.mute = mute;

		if (source.clip == clip && source.isPlaying)
		{
			return;
		}

		source.clip = clip;
		source.Play ();
	}

	/// <summary>
	/// Finds the clip with the given name.
	/// </summary>
	/// <returns>The clip, or null when there is none.</returns>
	/// <param name="name">Clip name.</param>
	private AudioClip FindClip (string name)
	{
		if (Clips == null)
		{
			return null;
		}
		foreach (AudioClip clip in Clips)
		{
			if (clip != null && clip.name == name)
			{
				return clip;
			}
		}
		return null;
	}
}
