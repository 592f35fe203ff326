using System;
using AssemblyCSharp;
using UnityEngine;

/// <summary>
/// The hero: fights with the hero's health, equipment included, walks where the joystick points,
/// faces the way it walks and strikes everything in its AttackScript's reach when the attack
/// button is clicked. Also counts down the time left for the level.
/// </summary>
public class PersonController : MonoBehaviour
{
	/// <summary>
	/// Seconds left to finish the level; CountdownScript shows it and opens the revive window at 0.
	/// </summary>
	public float LevelCountDown = 120;

	/// <summary>
	/// The joystick the hero walks with.
	/// </summary>
	public Joystick Joystick;

	/// <summary>
	/// Units per second at full joystick.
	/// </summary>
	public float Speed = 5;

	/// <summary>
	/// The button that strikes.
	/// </summary>
	public MenuButton AttackButton;

	private CharacterController controller;
	private HealthScript health;
	private AttackScript attackScript;
	private Animator anim;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		controller = GetComponent<CharacterController> ();
		health = GetComponent<HealthScript> ();
		attackScript = GetComponent<AttackScript> ();
		anim = GetComponent<Animator> ();

		if (health != null)
		{
			health.StartHealth = health.Health = HeroInformation.Hero.Health;
			health.SetHealth ();
		}
		if (AttackButton != null)
		{
			AttackButton.OnClick += Attack;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		LevelCountDown -= Time.deltaTime;

		if (health != null && health.IsDie)
		{
			return;
		}
		if (Joystick == null)
		{
			return;
		}

		Vector3 direction = new Vector3 (Joystick.position.x, 0, Joystick.position.y);
		if (anim != null)
		{
			anim.SetFloat ("Speed", direction.magnitude);
		}
		if (direction == Vector3.zero)
		{
			return;
		}

		Vector3 move = direction * Speed * Time.deltaTime;
		if (controller != null)
		{
			controller.Move (move);
		}
		else
		{
			transform.position += move;
		}
		transform.rotation = Quaternion.LookRotation (direction);
	}

	/// <summary>
	/// Strikes everything within reach with the hero's damage.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">Event arguments.</param>
	private void Attack (object sender, EventArgs e)
	{
		if (health != null && health.IsDie)
		{
			return;
		}
		if (attackScript == null)
		{
			return;
		}
		attackScript.Attack (HeroInformation.Hero.Damage);
	}
}
