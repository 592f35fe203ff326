using UnityEngine;

public class HealthBarScript : MonoBehaviour
{
	public Transform target; // Object that this health bar should be attached to
	public int maxHP;
	public float HP; // Will display a bar representing this value
	public float barHeight = 0.08f; // The drawn height of the health bar (best not change this)
	
	public int offsetY = 30;
	
	public void Reset() 
	{
		HP = maxHP;
	}

	public void SetDamage(float damage)
	{
		// The damage is taken as a fraction of the current HP, capped at 1. HP 50 with damage 20
		// gives 30. Damage 80 gives 0.
		float damageFactor = damage / HP;
		if (damageFactor > 1)
			damageFactor = 1;

		HP = HP - HP * damageFactor;
		if (HP < 0) HP = 0;
	}

	public void SetScale(float scale) 
	{
		// Bar length goes on z, and thickness on x.
		transform.localScale = new Vector3 (barHeight, 1, scale);
	}

	public void Start ()
	{
		Reset ();
	}

	public void Update ()
	{}

	public void LateUpdate ()
	{
		// Without an active target, the bar is moved to x=100 instead of being disabled.
		if (target != null && target.gameObject.activeSelf)
			transform.position = new Vector3 (target.position.x, target.position.y + 3, target.position.z);
		else
			transform.position = new Vector3 (100, 0, 0);
	}
}
