/*
 * Shows equipment on a model that spins about its local y axis at 20 degrees per second. A weapon
 * is instantiated from a prefab, either given directly or found by name in Weapons, and attached
 * to Hand. The shield is changed by swapping its renderer's material.
 */
using System.Linq;
using UnityEngine;

public class EquipmentSetter : MonoBehaviour
{
	public GameObject Shield;
	public GameObject Hand;
	private GameObject currentWeapon;

	public GameObject[] Weapons;
	public Material[] ShieldMaterials;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 20 * Time.deltaTime, transform.localEulerAngles.z);
	}

	public void SetWeapon(GameObject weapon) 
	{
		// Destroys the previous instance so the hand only ever holds one weapon.
		if (currentWeapon != null) {
			Destroy(currentWeapon);
		}
		currentWeapon = Instantiate(weapon) as GameObject;
		// Resetting the local transform after parenting puts the weapon at the Hand origin, with
		// Hand's orientation and unit scale.
		currentWeapon.transform.parent = Hand.transform;
		currentWeapon.transform.localRotation = Quaternion.identity;
		currentWeapon.transform.localPosition = Vector3.zero;
		currentWeapon.transform.localScale = Vector3.one;
	}

	public void SetShield(Material material) 
	{
		Shield.renderer.material = material;
	}

	public void SetWeapon(string name)
	{
		// Takes the first element whose name matches exactly.
		var weapon = (from w in Weapons where w.name == name select w).FirstOrDefault();
		this.SetWeapon(weapon);
	}

	public void SetShield(string name)
	{
		var material = (from s in ShieldMaterials where s.name == name select s).FirstOrDefault();
		SetShield (material);
	}
}
