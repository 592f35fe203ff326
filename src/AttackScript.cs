using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the health of every target inside this object's trigger: objects tagged EnemyTag whose
/// solid (non-trigger) collider has entered it. Attack hits them all.
/// </summary>
public class AttackScript : MonoBehaviour
{
	/// <summary>
	/// Tag of the objects this one strikes ("Player" for enemies, the enemies' tag for the hero).
	/// </summary>
	public string EnemyTag;

	/// <summary>
	/// The targets within reach.
	/// </summary>
	public List<HealthScript> Enemies = new List<HealthScript> ();

	/// <summary>
	/// A collider has entered the trigger; a solid one with EnemyTag becomes a target.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter (Collider other)
	{
		HealthScript health = FindTarget (other);
		if (health != null && !Enemies.Contains (health))
		{
			Enemies.Add (health);
		}
	}

	/// <summary>
	/// A collider has left the trigger; its target is out of reach.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerExit (Collider other)
	{
		HealthScript health = FindTarget (other);
		if (health != null)
		{
			Enemies.Remove (health);
		}
	}

	/// <summary>
	/// Deals the damage to every target within reach and drops the ones it kills (and any that
	/// are gone or put back into the pool).
	/// </summary>
	/// <param name="damage">Damage.</param>
	public void Attack (int damage)
	{
		Enemies.RemoveAll (e => e == null || !e.gameObject.activeSelf);

		foreach (HealthScript enemy in Enemies.ToArray ())
		{
			if (enemy.TakeDamage (damage))
			{
				Enemies.Remove (enemy);
			}
		}
	}

	/// <summary>
	/// Gets the health of the collider's object when it is a solid collider tagged EnemyTag.
	/// </summary>
	/// <returns>The health script, or null.</returns>
	/// <param name="other">Other.</param>
	private HealthScript FindTarget (Collider other)
	{
		if (other == null || other.isTrigger || other.gameObject.tag != EnemyTag)
		{
			return null;
		}

		// The health script may sit on a parent of the collider's object.
		Transform current = other.transform;
		while (current != null)
		{
			HealthScript health = current.GetComponent<HealthScript> ();
			if (health != null)
			{
				return health;
			}
			current = current.parent;
		}
		return null;
	}
}
