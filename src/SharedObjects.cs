using UnityEngine;

/// <summary>
/// Scene-wide prefabs that scripts without their own reference use.
/// </summary>
public class SharedObjects : MonoBehaviour
{
	/// <summary>
	/// The objects of the current scene.
	/// </summary>
	public static SharedObjects Objects;

	/// <summary>
	/// Shown while a scene loads.
	/// </summary>
	public GameObject WaitPrefab;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		Objects = this;
	}
}
