using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;

/// <summary>
/// Runs a battle level (the scene object named "Spawner"). The level file
/// Resources/LevelWaves/Level&lt;LevelId&gt; lists queue entries; entries with the same WaveNumber
/// make one wave, and waves come in WaveNumber order. The next wave comes when every enemy of
/// the current one has died; after the last one the win window opens. The hero's death opens
/// the revive window.
/// </summary>
public class SpawnerScript : MonoBehaviour
{
	/// <summary>
	/// Number of the level file to play.
	/// </summary>
	public int LevelId;

	/// <summary>
	/// The level read from the file in Awake.
	/// </summary>
	public Level Level;

	/// <summary>
	/// Points enemies appear at and roam between.
	/// </summary>
	public Transform[] SpawnPoints;

	/// <summary>
	/// The hero; each enemy chases it.
	/// </summary>
	public Transform Player;

	/// <summary>
	/// Enemy prefabs, looked up by the queue entries' PrefabName.
	/// </summary>
	public GameObject[] EnemyPrefabs;

	/// <summary>
	/// Weapon prefabs, looked up by the queue entries' WeaponPrefabName.
	/// </summary>
	public GameObject[] WeaponPrefabs;

	/// <summary>
	/// Opened after the last wave.
	/// </summary>
	public WinDialogWindow WinWindow;

	/// <summary>
	/// Opened when the hero dies ("LoseWindowRevive").
	/// </summary>
	public LoseDialogWindow ReviveWindow;

	/// <summary>
	/// The waves, each the queue entries of one WaveNumber, in WaveNumber order.
	/// </summary>
	private List<List<EnemyLevelQueue>> waves = new List<List<EnemyLevelQueue>> ();

	/// <summary>
	/// Index in waves of the wave on the field; -1 before the first.
	/// </summary>
	private int currentWave = -1;

	/// <summary>
	/// Enemies of the current wave not dead yet.
	/// </summary>
	private int aliveCount;

	private bool isFinished;

	/// <summary>
	/// The weapon each pooled enemy already carries, so a reused enemy gets no second one.
	/// </summary>
	private Dictionary<GameObject, GameObject> weapons = new Dictionary<GameObject, GameObject> ();

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		Level = LevelLoader.LoadLevel (LevelId);

		if (Level != null && Level.Queue != null)
		{
			waves = Level.Queue
				.GroupBy (entry => entry.WaveNumber)
				.OrderBy (group => group.Key)
				.Select (group => group.ToList ())
				.ToList ();
		}
		Debug.Log ("Level" + LevelId + ": " + waves.Count + " waves");
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		SpawnNextWave ();
	}

	/// <summary>
	/// Gets the position of a random spawn point.
	/// </summary>
	/// <returns>The position.</returns>
	public Vector3 GetRandomPoint ()
	{
		if (SpawnPoints == null || SpawnPoints.Length == 0)
		{
			return transform.position;
		}
		return SpawnPoints [Random.Range (0, SpawnPoints.Length)].position;
	}

	/// <summary>
	/// Counts an enemy whose death has finished. The last of a wave brings the next wave, or the
	/// win window after the last wave.
	/// </summary>
	public void Die ()
	{
		if (isFinished)
		{
			return;
		}

		aliveCount--;
		Debug.Log ("Enemy down, " + aliveCount + " left in wave " + (currentWave + 1));
		if (aliveCount <= 0)
		{
			SpawnNextWave ();
		}
	}

	/// <summary>
	/// The hero has died: opens the revive window.
	/// </summary>
	public void PlayerDie ()
	{
		Debug.Log ("Player died");
		if (ReviveWindow != null)
		{
			ReviveWindow.Show ();
		}
	}

	/// <summary>
	/// Spawns the wave after the current one, or opens the win window when none is left.
	/// Waves without enemies are passed over.
	/// </summary>
	private void SpawnNextWave ()
	{
		aliveCount = 0;
		while (aliveCount <= 0)
		{
			currentWave++;
			if (currentWave >= waves.Count)
			{
				Win ();
				return;
			}

			Debug.Log ("Wave " + (currentWave + 1) + " of " + waves.Count);
			foreach (EnemyLevelQueue entry in waves [currentWave])
			{
				GameObject prefab = FindPrefab (EnemyPrefabs, entry.PrefabName);
				if (prefab == null)
				{
					Debug.LogError ("Spawner: no enemy prefab named " + entry.PrefabName);
					continue;
				}
				for (int i = 0; i < entry.Count; i++)
				{
					Spawn (entry, prefab);
					aliveCount++;
				}
			}
		}
	}

	/// <summary>
	/// Brings one enemy of the entry from the pool to a random spawn point and arms it.
	/// </summary>
	/// <param name="entry">Queue entry.</param>
	/// <param name="prefab">The entry's enemy prefab.</param>
	private void Spawn (EnemyLevelQueue entry, GameObject prefab)
	{
		Vector3 position = GetRandomPoint ();
		GameObject enemy = ObjectsCache.SharedObjectsCache.GetGameObject (prefab, position, entry.PrefabName);

		HealthScript health = enemy.GetComponent<HealthScript> ();
		health.StartHealth = entry.Health;
		health.Health = entry.Health;

		EnemyScript enemyScript = enemy.GetComponent<EnemyScript> ();
		enemyScript.Damage = entry.Damage;
		enemyScript.Player = Player;

		Arm (enemy, entry.WeaponPrefabName);

		health.Create ();
		Debug.Log ("Spawned " + entry.PrefabName + " (health " + entry.Health + ", damage " + entry.Damage + ") at " + position);
	}

	/// <summary>
	/// Puts a copy of the named weapon under the enemy, unless it already carries that weapon.
	/// </summary>
	/// <param name="enemy">Enemy.</param>
	/// <param name="weaponName">Weapon prefab name.</param>
	private void Arm (GameObject enemy, string weaponName)
	{
		GameObject carried;
		if (weapons.TryGetValue (enemy, out carried) && carried != null)
		{
			if (carried.name == weaponName)
			{
				return;
			}
			Destroy (carried);
			weapons.Remove (enemy);
		}

		if (string.IsNullOrEmpty (weaponName))
		{
			return;
		}

		GameObject prefab = FindPrefab (WeaponPrefabs, weaponName);
		if (prefab == null)
		{
			Debug.LogError ("Spawner: no weapon prefab named " + weaponName);
			return;
		}

		var weapon = Instantiate (prefab) as GameObject;
		weapon.name = weaponName;
		weapon.transform.parent = enemy.transform;
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localRotation = Quaternion.identity;
		weapons [enemy] = weapon;
	}

	/// <summary>
	/// Opens the win window once, after the last wave.
	/// </summary>
	private void Win ()
	{
		if (isFinished)
		{
			return;
		}
		isFinished = true;
		Debug.Log ("All waves defeated");
		if (WinWindow != null)
		{
			WinWindow.Show ();
		}
	}

	/// <summary>
	/// Finds the prefab with the given name.
	/// </summary>
	/// <returns>The prefab, or null when there is none.</returns>
	/// <param name="prefabs">Prefabs.</param>
	/// <param name="name">Name.</param>
	private static GameObject FindPrefab (GameObject[] prefabs, string name)
	{
		if (prefabs == null)
		{
			return null;
		}
		return prefabs.FirstOrDefault (p => p != null && p.name == name);
	}
}
