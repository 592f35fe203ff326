/*
 * A projectile pooled through ObjectsCache. Run launches it, and on any collision it damages a
 * target whose tag equals EnemyTag, spawns an explosion there and returns itself to the cache.
 */
using AssemblyCSharp;
using UnityEngine;

public class FireballScript : MonoBehaviour
{
	public Vector3 moveVector;
	public GameObject ExplosionFX;
	public string EnemyTag;
	public int Damage;

	// Use this for initialization
	void Start () {
	
	}

	public void Run ()
	{
		// Zeroing the velocity first stops a reused object from keeping speed from its previous
		// flight.
		rigidbody.velocity = Vector3.zero;
		rigidbody.AddForce(moveVector * 100f, ForceMode.Force);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnCollisionEnter(Collision collision)
	{
		Debug.Log("FireballCollision");
		if (collision.collider.tag == EnemyTag) {
			collision.collider.gameObject.GetComponent<HealthScript>().TakeDamage(Damage);
		}
		var exp = ObjectsCache.SharedObjectsCache.GetGameObject (ExplosionFX, "ExplosionFX");
		exp.transform.position = transform.position;
		ObjectsCache.SharedObjectsCache.DisableObject (gameObject);
	}
}
