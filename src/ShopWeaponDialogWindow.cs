/*
 * Shop dialog with one ShopItemsScroll per tab and, when opened for a level, a Fight button that
 * loads that level. Tabs and scrolls are paired by GameObject name. Selecting a tab moves the
 * matching scroll into place and activates it, while every other scroll is moved far away and
 * deactivated. Each tab sprite's name is rebuilt from the prefix before its first '-', plus "-on"
 * or "-off".
 */
using UnityEngine;
using System.Linq;
using AssemblyCSharp;

public class ShopWeaponDialogWindow : DialogWindow
{
	public ShopItemsScroll[] Items;
	public tk2dUIItem[] Tabs;

	private WeaponInformation selectedItem;

	private int levelId;

	public tk2dSprite CurrentSprite;
	public tk2dSprite NextSprite;
	public tk2dSprite BuySprite;

	public EquipmentSetter equipment;

	public tk2dUIItem FightButton;


	private string selectedTab = "Weapons";

	private System.Action fight;

	public void Show (int id)
	{
		levelId = id;
		// A negative id hides the Fight button and wires no handler.
		if (levelId >= 0)
		{
			FightButton.gameObject.SetActive (true);
			// Each call replaces the previous call's handler, so one press loads the level once.
			FightButton.OnClick -= fight;
			fight = () =>
			{
				HeroInformation.Hero.SaveInformation ();
				if (SharedObjects.Objects != null)
				{
					Instantiate (SharedObjects.Objects.WaitPrefab, new Vector3 (0, 0, -90f), new Quaternion ());	
				}

				Application.LoadLevel ("Level" + levelId.ToString ());
			};
			FightButton.OnClick += fight;
		}
		else
		{
			FightButton.gameObject.SetActive (false);
		}

		base.Show ();
	}

	public void Show (int id, float time)
	{
		levelId = id;
		if (levelId >= 0)
		{
			FightButton.gameObject.SetActive (true);
			FightButton.OnClick -= fight;
			// Unlike the other overload, this handler neither saves hero data nor spawns the wait
			// prefab before loading.
			fight = () =>
			{
				Application.LoadLevel ("Level" + levelId.ToString ());
			};
			FightButton.OnClick += fight;
		}
		else
		{
			FightButton.gameObject.SetActive (false);
		}

		base.Show (time);
	}

	void Start ()
	{
		for (int i = 0; i < Tabs.Count (); i++)
		{
			var iCopy = i;
			Tabs [iCopy].OnClick += () =>
			{
				// The Treasures tab ignores clicks until the purchase manager has initialized.
				if (Tabs [iCopy].name == "Treasures" && !IAPManager.PurchaseManager.IsInitialized)
					return;			

				if (Tabs [iCopy].name == "Weapons" || Tabs [iCopy].name == "Shields")
				{
					CurrentSprite.gameObject.SetActive (true);
					NextSprite.gameObject.SetActive (true);
					BuySprite.gameObject.SetActive (false);
				}
				else
				{
					CurrentSprite.gameObject.SetActive (false);
					NextSprite.gameObject.SetActive (false);
					BuySprite.gameObject.SetActive (true);
				}

				selectedTab = Tabs [iCopy].name;

				ActivateTabs ();

				var items = Items.FirstOrDefault (it => it.name == selectedTab);
				items.Activate ();

				var tab = Tabs [iCopy].GetComponentInChildren<tk2dSprite> ();
				// Example: a sprite named tab-off becomes tab-on.
				var name = tab.CurrentSprite.name.Split ('-') [0];
				tab.SetSprite (name + "-on");
			};
		}

		ActivateTabs ();

		equipment.SetWeapon (HeroInformation.Hero.Weapon.Header);
		equipment.SetShield (HeroInformation.Hero.Shield.Header);

		base.Start ();

		// Runs the handler above, so the dialog opens on the Weapons tab with its scroll
		// activated. Throws if no tab is named Weapons.
		Tabs.FirstOrDefault (t => t.name == "Weapons").SimulateClick ();
	}

	void Update ()
	{

	}

	void ActivateTabs ()
	{
		foreach (var item in Items)
		{
			if (item == null)
			{
				// A null entry ends the whole method, so the tab sprites below are not updated
				// either.
				return;
			}
			
			if (selectedTab == item.name)
			{
				// The selected scroll goes to a fixed position; the others are moved far from it.
				item.transform.localPosition = new Vector3 (-270, -113, -2);
				item.IsActive = true;
			}
			else
			{
				item.IsActive = false;
				item.transform.localPosition = new Vector3 (-2700, -1130, -200);
			}
		}

		foreach (var tab in Tabs)
		{
			if (selectedTab != tab.name)
			{
				var comp = tab.GetComponentInChildren<tk2dSprite> ();
				var name = comp.CurrentSprite.name.Split ('-') [0];
				comp.SetSprite (name + "-off");
			}
			else
			{
				var comp = tab.GetComponentInChildren<tk2dSprite> ();
				var name = comp.CurrentSprite.name.Split ('-') [0];
				comp.SetSprite (name + "-on");
			}
		}
	}
}
