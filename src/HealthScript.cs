/*
 * Tracks hit points for the player or an enemy and mirrors them on a pooled health bar scaled by
 * health times HealthBarFactor. Damage arrives instantly through TakeDamage, or over time through
 * Burn, which Update drains each frame. Reaching zero calls Die, which sets the animator, puts out
 * any burn and grants rewards or notifies the spawner. Die also schedules AfterDeath 1.6 s later,
 * which for enemies releases the object back to the cache. Create and Revive restore StartHealth.
 */
using AssemblyCSharp;
using UnityEngine;

public class HealthScript : MonoBehaviour
{
	public float Health = 100;
	public float StartHealth;
	public bool IsDie;
	public float OpacityTime = 10.0f;
	public bool DisplayHealth = true;
	public float BarHeightOffset = 32;
	public float BarWidthOffset = 50;
	public Transform Spawner;

	public SpawnerScript spawnerScript;

	public bool Invulnerable;
	public bool IsStunned;

	public bool IsPlayer;
	public float HealthBarFactor = 0.01f; 

	public Transform deaded;

	public bool IsBurn;

	public float BurnTime;
	public float BurnDamagePS;

	public GameObject BurnFX;
	private GameObject burnFX;


	public GameObject BloodFX;
	public GameObject DeadFX;

	public GameObject HealthBarPref;

	private HealthBarScript healthBar;
	private Renderer[] renderers; //не нужно
	private Animator anim;
	
	void Awake()
	{
		if (DisplayHealth) {
			GameObject hb = ObjectsCache.SharedObjectsCache.GetGameObject(HealthBarPref, "HealthBar");
			healthBar = hb.GetComponent<HealthBarScript>();
			healthBar.target = transform;
			// With the defaults, 100 health times 0.01 gives a bar scale of 1.
			healthBar.SetScale(Health * HealthBarFactor);
		}
		anim = GetComponent<Animator> ();
		// Captures the inspector value before any damage, so Create and Revive can restore it.
		StartHealth = Health;
		renderers = GetComponentsInChildren<Renderer>();
		// Requires a scene object named "Spawner" carrying a SpawnerScript.
		spawnerScript = GameObject.Find ("Spawner").GetComponent<SpawnerScript> ();
		IsBurn = false;
	}

	// Use this for initialization
	void Start () 
	{
		if (DeadFX == null) { return; }
		// Preloads one DeadFX instance so AfterDeath can take it from the cache.
		ObjectsCache.SharedObjectsCache.InitObjects(DeadFX, DeadFX.name, 1);
	}



	public bool TakeDamage(int damage)
	{
		// Returns true for an already dead target, so callers see it as killed. An invulnerable
		// target takes no damage and returns false.
		if (IsDie)
			return true;
		if (Invulnerable) {
			return false;
		}
		Health -= damage;

		anim.SetBool ("IsDamaged", true);

		// Clears IsDamaged 0.4 s later through SetAnimation, passing the name and value as
		// callback parameters.
		var sequence = new Holoville.HOTween.Sequence ();
		sequence.AppendInterval (0.4f);
		sequence.AppendCallback (SetAnimation, "IsDamaged", false);
		sequence.Play ();

		if (Health <= 0) {
			if(BloodFX != null)
				if(!IsDie) {
					IsDie = true;
					var blood = ObjectsCache.SharedObjectsCache.GetGameObject (BloodFX, "BloodFX");
					blood.transform.position = new Vector3 (transform.position.x, transform.position.y + 0.5f, transform.position.z);
					blood.transform.rotation = transform.rotation;
				}

			SetHealth (0);
			Die ();
			IsDie = true;
			return true;
		}
		SetHealth ();
		return false;
	}

	private void SetAnimation(Holoville.HOTween.TweenEvent param) 
	{
		// The parameters arrive in the order given to AppendCallback: first the name, then the
		// value.
		string name = (string)param.parms [0];
		bool value  = (bool)param.parms [1];
		anim.SetBool (name, value);
	}

	public void Revive()
	{
		// Unlike Create, this does not reset enemy state or re-enable the CharacterController.
		anim.SetBool("IsDead", false);
		IsDie = false;
		Health = StartHealth;
		SetHealth ();
	}

	public void Die()
	{
		anim.SetBool("IsDead", true);
		anim.SetBool("IsDamaged", false);
		// A bar factor of 0 collapses the bar regardless of the health passed in.
		SetHealth (0, 0);
		// Death puts out any burn, so a revived or reused body does not burn on.
		IsBurn = false;
		if (burnFX != null) {
			ObjectsCache.SharedObjectsCache.DisableObject(burnFX);
			burnFX = null;
		}
		
		// AfterDeath runs 1.6 s after death.
		var sequence = new Holoville.HOTween.Sequence ();
		sequence.AppendInterval (1.6f);
		sequence.AppendCallback (AfterDeath);
		sequence.Play ();

		// Each enemy death adds 10 experience and 10 money to the level profit and advances three
		// achievements. A player death is reported to the spawner instead.
		if (!IsPlayer) {
			HeroInformation.Hero.TempInformation.LevelExperienceProfit += 10;
			HeroInformation.Hero.TempInformation.LevelMoneyProfit += 10;
			SocialHelper.IncrementAchievementProgress ("ACHIEVEMENT_ID_1", 1);
			SocialHelper.IncrementAchievementProgress ("ACHIEVEMENT_ID_2", 1);
			SocialHelper.IncrementAchievementProgress ("ACHIEVEMENT_ID_3", 1);
		} else {
			spawnerScript.PlayerDie();
		}
	}

	public void SetHealth()
	{
		SetHealth (Health, HealthBarFactor);
	}

	public void SetHealth(float health, float barFactor)
	{
		// healthBar is only fetched in Awake when DisplayHealth is set, so this check guards every
		// bar update.
		if (DisplayHealth) {
			healthBar.SetScale(health * barFactor);
		}
	}

	public void SetHealth(float health)
	{
		SetHealth (health, HealthBarFactor);
	}

	private void AfterDeath(Holoville.HOTween.TweenEvent param)
	{
		if (DeadFX != null) {
			ObjectsCache.SharedObjectsCache.GetGameObject (DeadFX, new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z), DeadFX.name);
		}
		if (!IsPlayer) {
			// Enemies are released to the cache and their y position is set to 100.
			spawnerScript.Die();
			ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
			transform.position = new Vector3(transform.position.x, 100, transform.position.z);
		}
	}

	public void Create()
	{
		IsDie = false;
		Health = StartHealth;
		SetHealth ();
		if (!IsPlayer) {
			EnemyScript es = GetComponent<EnemyScript>();
			es.IsAgre = false;
			es.isStartAttack = false;
		}
		// Re-enables the first CharacterController found on this object or its children.
		GetComponentInChildren<CharacterController> ().enabled = true;
		anim.SetBool ("IsDead", false);
	}

	/// <summary>
	/// A new burn replaces the time and rate instead of stacking. For example, the fire wall's
	/// Burn(4, 10) deals about 40 damage over 4 s. The effect is created only once and follows the
	/// body 0.8 units up.
	/// </summary>
	public void Burn(float burnTime, float burnDamage)
	{
		if (IsDie)
			return;
		if (Invulnerable) {
			return;
		}
		BurnTime = burnTime;
		BurnDamagePS = burnDamage;
		IsBurn = true;
		if (burnFX == null) {
			burnFX = ObjectsCache.SharedObjectsCache.GetGameObject(BurnFX, "BurnFX");
			burnFX.transform.parent = gameObject.transform;
			burnFX.transform.localPosition = new Vector3(0, 0.8f, 0);
		}	
	}

	// Update is called once per frame
	void Update () 
	{
		if (IsBurn) {
			if(IsDie)
				return;
			// At 10 damage per second and a 0.02 s frame, each frame removes 0.2 health.
			BurnTime -= Time.deltaTime;
			if(BurnTime <= 0) {
				ObjectsCache.SharedObjectsCache.DisableObject(burnFX);
				burnFX = null;
				IsBurn = false;
			} else {
				Health -= Time.deltaTime * BurnDamagePS;
				if (Health <= 0)
				{
					if(BloodFX != null)
						if(!IsDie) {
							// Releasing the effect and nulling it before Die lets Die skip its own
							// release.
							ObjectsCache.SharedObjectsCache.DisableObject(burnFX);
							burnFX = null;
							IsDie = true;
							var blood = ObjectsCache.SharedObjectsCache.GetGameObject (BloodFX, "BloodFX");
							blood.transform.position = new Vector3 (transform.position.x, transform.position.y + 1, transform.position.z);
							blood.transform.rotation = transform.rotation;
						}
					SetHealth (0);
					Die ();
					IsDie = true;
				}  else {
					SetHealth ();
				}
			}
		}
	}
}
