using UnityEngine;

public class FireWallScript : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{}
	
	// Update is called once per frame
	void Update () 
	{}

	void OnTriggerEnter(Collider collider)
	{
		var enemyHealth = collider.GetComponent<HealthScript>();
		// Only solid colliders with health are set burning, for 4 seconds at 10 damage per second.
		if(enemyHealth != null && !collider.isTrigger)
		{
			enemyHealth.Burn(4, 10);
		}
	}
}
