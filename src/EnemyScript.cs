/*
 * Drives an enemy that wanders between random spawner points until the player comes close, then
 * turns toward the player, closes in and attacks. Update runs a per-frame state machine over
 * IsAgre (chasing or wandering) and isStartAttack (winding up an attack), and is skipped entirely
 * while the enemy is dead or stunned. AttackComplete deals damage through AttackScript and ends
 * the wind-up. Stun and ResetEnemies are entry points other scripts call to pause or reset the
 * enemy.
 */
using System;
using AssemblyCSharp;
using UnityEngine;
using Holoville.HOTween;

public class EnemyScript : MonoBehaviour
{
	public float Speed = 1.0f;
	public Transform Player;
	private Vector3 moveDirection = Vector3.zero;

	private HealthScript playerHealth;
	private CharacterController controller;
	private HealthScript health;
	private Animator anim;

	public int AttackPause = 1400; //ms
	private DateTime attackTime;
	public int StartAttackPause = 2000; //ms
	public DateTime startAttackTime;
	private AttackScript attackScript;
	public bool isStartAttack = false;
	public bool IsAgre = false;
	public int AgreDistance = 80;

	private Vector3 idleTarget;

	private DateTime startStunTime;
	private float StunTime;
	public GameObject StunEffect;

	public int Damage;

	// Use this for initialization
	void Start ()
	{
		anim = gameObject.GetComponent<Animator>();
		controller = gameObject.GetComponent<CharacterController>();
		health = gameObject.GetComponent<HealthScript>();
		attackScript = gameObject.GetComponent<AttackScript>();
		playerHealth = Player.GetComponent<HealthScript>();

		anim.SetLayerWeight(1, 1);
		idleTarget = health.spawnerScript.GetRandomPoint();
	}

	// Update is called once per frame
	void Update ()
	{
		if(health.IsDie) {
			return;
		}

		// StunTime is in milliseconds. Before the first Stun, startStunTime is DateTime.MinValue,
		// so the elapsed time is huge and the enemy is never stunned.
		if ((DateTime.Now - startStunTime).TotalMilliseconds < StunTime) {
			return;
		}
		Vector3 playerDirection = Player.position - transform.position;
		playerDirection.Normalize ();

		// Turns at most 400 degrees per second. At 60 fps that is about 6.7 degrees per frame.
		moveDirection = Vector3.RotateTowards(transform.forward, playerDirection, 400*Mathf.Deg2Rad*Time.deltaTime, 0.3f);
		if (IsAgre)
		{
			// Compares squared distances, so 2*2 means farther than 2 units.
			if (((transform.position - Player.position).sqrMagnitude) > (2*2)) 
			{
				if (!isStartAttack)
				{
					Vector3 move = moveDirection * Time.deltaTime * Speed;
					anim.SetFloat ("Speed", 1);
					anim.SetBool("IsAttack", false);
					controller.Move (move);
				}
			} 
			else 
			{
				anim.SetFloat("Speed", 0);
				// The wind-up starts only once the enemy faces the player within 5 degrees.
				if(!isStartAttack && Vector3.Angle(playerDirection, moveDirection) <= 5) {
					isStartAttack = true;
					startAttackTime = DateTime.Now;
				}
			}

			if(isStartAttack) {
				// After StartAttackPause ms (2000 by default), IsAttack stays set every frame
				// until AttackComplete clears isStartAttack.
				if ((DateTime.Now - startAttackTime).TotalMilliseconds > StartAttackPause) {
					anim.SetBool("IsAttack", true);
					attackTime = DateTime.Now;
					anim.SetInteger("AttackType", 1);
				}	
			}

			if (!isStartAttack && (playerDirection != Vector3.zero) && Vector3.Angle(playerDirection, moveDirection) > 5 )
			{
				var newrotation = Quaternion.LookRotation(moveDirection);
				// Drops the x and z components of the look rotation before slerping.
				transform.rotation = Quaternion.Slerp(transform.rotation, new Quaternion(0, newrotation.y, 0, newrotation.w), Time.deltaTime * 400);
			}
		} else 
		{
			// AgreDistance is compared with a squared distance, so 80 means within about 8.9
			// units. A dead player does not trigger a chase.
			if (((transform.position - Player.position).sqrMagnitude) < AgreDistance)
			{
				if(!playerHealth.IsDie) {
					IsAgre = true;
				}
			}
			if (((idleTarget - transform.position).sqrMagnitude) > (2*2)) 
			{
				Vector3 idleDirection = idleTarget - transform.position;
				idleDirection.Normalize ();
				// This is a local variable, so the moveDirection field keeps the value computed
				// toward the player.
				Vector3 moveDirection =  Vector3.RotateTowards(transform.forward, idleDirection, 400*Mathf.Deg2Rad*Time.deltaTime, 0.3f);
				Vector3 move = moveDirection * Time.deltaTime * Speed;
				anim.SetFloat ("Speed", 1);
				anim.SetBool("IsAttack", false);
				controller.Move (move);

				if (playerDirection != Vector3.zero && Vector3.Angle(idleDirection, moveDirection) > 5 )
				{
					var newrotation = Quaternion.LookRotation(moveDirection);
					transform.rotation = Quaternion.Slerp(transform.rotation, new Quaternion(0, newrotation.y, 0, newrotation.w), Time.deltaTime * 400);
				}
			} else 
			{
				// Once the enemy is within 2 units of its idle target, it picks a new random
				// point.
				idleTarget = health.spawnerScript.GetRandomPoint();
			}
		}
	}

	public void ResetEnemies() {
		// The null checks let this run before Start has cached the components.
		if (attackScript != null) {
			attackScript.Enemies.Clear();
		}
		isStartAttack = false;
		if(anim != null) {
			anim.SetLayerWeight(1, 1);
		}
	}

	/// <summary>
	/// stunTime is in milliseconds and is read by the check at the top of Update. The effect spawns
	/// 2 units above the enemy.
	/// </summary>
	public void Stun(float stunTime) {
		StunTime = stunTime;
		anim.SetFloat ("Speed", 0);
		startStunTime = DateTime.Now;
		ObjectsCache.SharedObjectsCache.GetGameObject (StunEffect, new Vector3(transform.position.x, transform.position.y + 2,  transform.position.z), "StunEffect");
	}

	/// <summary>
	/// Restarting startAttackTime and clearing isStartAttack means the next attack needs a new
	/// facing check and wind-up. If the player has died, the enemy drops back to wandering.
	/// </summary>
	private void AttackComplete(int type)
	{
		attackScript.Attack(Damage);
		isStartAttack = false;
		startAttackTime = DateTime.Now;
		anim.SetBool("IsAttack", false);
		if(playerHealth.IsDie) {
			IsAgre = false;
		}
	}
}
