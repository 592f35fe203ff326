/*
 * Drives one shop tab. Type selects the catalog: 0 weapons, 1 shields, 2 potions, 3 purchasable
 * treasures. Each ListViewItem is bound to the catalog entry whose Header equals its Name. Start
 * finds the hero stat labels and binds the items, waiting for the purchase manager when Type is 3.
 * It then wires the Buy and Equip handlers. Clicking an item makes it selectedItem and refreshes
 * the buttons. Buy and Equip change HeroInformation.Hero, refresh buttons and labels, then save.
 * Both handlers ignore clicks while IsActive is false, and the owning dialog sets that per tab.
 */
using UnityEngine;
using System.Linq;
using System;
using AssemblyCSharp;

public class ShopItemsScroll : MonoBehaviour
{
	public tk2dUIItem BuyButton;
	public tk2dUIItem EquipButton;
	public tk2dSprite CurrentSprite;
	public tk2dSprite NextSprite;
	public tk2dTextMesh NextPrice;
	public tk2dTextMesh NextTitle;

	public ListViewItem[] Items;

	/// <summary>
	/// SetObjects first sets this to the catalog's first entry, then clicks replace it. Buy, Equip
	/// and every display method read it, so SetObjects must run before them.
	/// </summary>
	private IShopObject selectedItem;

	public int Type;

	public bool IsActive;

	public EquipmentSetter equipment;

	private tk2dTextMesh level, damage, health, mana;
	private tk2dTextMesh healthCount, manaCount;
	private tk2dTextMesh expToLevel;

	/// <summary>
	/// -1 means nothing has been clicked yet, so the first click on any item, including index 0, is
	/// handled.
	/// </summary>
	private int selectedId = -1;

	void Start ()
	{
		// GameObject.Find returns null for a missing or inactive object, and GetComponent would
		// then throw.
		level = GameObject.Find ("LevelTextMesh").GetComponent<tk2dTextMesh> ();
		damage = GameObject.Find ("DamageTextMesh").GetComponent<tk2dTextMesh> ();
		health = GameObject.Find ("HealthTextMesh").GetComponent<tk2dTextMesh> ();
		mana = GameObject.Find ("ManaTextMesh").GetComponent<tk2dTextMesh> ();

		healthCount = GameObject.Find ("HealthCountTextMesh").GetComponent<tk2dTextMesh> ();
		manaCount = GameObject.Find ("ManaCountTextMesh").GetComponent<tk2dTextMesh> ();

		expToLevel = GameObject.Find ("ExpToLevelTextMesh").GetComponent<tk2dTextMesh> ();
		expToLevel.text = HeroInformation.Hero.ExperienceToNextLevel ().ToString ();
		expToLevel.Commit ();

		// Treasures come from the purchase manager, so binding waits for its completion event if
		// initialization has not finished.
		if (Type == 3)
		{
			if (!IAPManager.PurchaseManager.IsInitialized)
			{
				IAPManager.PurchaseManager.OnInitializationComplete += (obj) =>
				{
					Debug.Log ("Shop initialization complete");
					foreach (ItemInformation info in obj)
						Debug.Log (info.Id);
					
					Debug.Log (obj.Length);

					SetObjects ();
				};
			}
			else
			{
				SetObjects ();
			}
		}
		else
		{
			SetObjects ();
		}

		if (BuyButton != null)
		{
			BuyButton.OnClick += () =>
			{
				Debug.Log ("Buttom click");

				// Unselected tabs keep their handlers, so this guard stops them acting.
				if (!IsActive)
					return;

				if (HeroInformation.Hero.Level < selectedItem.Level)
				{
					StatusBar.SharedBar.ShowBar (BarStatus.Error, "Haven't experience", 2);
					Debug.Log ("Level error");
					return;
				}

				// The price is deducted first and refunded if the balance goes negative. Example:
				// Money 50, Price 80 → -30, so 80 is added back and the purchase stops.
				if (!selectedItem.IsGems)
				{
					HeroInformation.Hero.Money -= selectedItem.Price;

					if (HeroInformation.Hero.Money < 0)
					{
						HeroInformation.Hero.Money += selectedItem.Price;
						Debug.Log ("Havent money");
						StatusBar.SharedBar.ShowBar (BarStatus.Error, "Haven't money", 2);
						return;
					}
				}
				else
				{
					HeroInformation.Hero.Gems -= selectedItem.Price;

					if (HeroInformation.Hero.Gems < 0)
					{
						HeroInformation.Hero.Gems += selectedItem.Price;
						Debug.Log ("Havent gems");
						StatusBar.SharedBar.ShowBar (BarStatus.Error, "Haven't gems", 2);
						return;
					}
				}

				if (Type == 0)
				{
					// SocialHelper returns early once this achievement is already complete, so
					// repeat purchases do not resend it.
					SocialHelper.UnlockAchievement ("CgkIwtGq8NofEAIQBQ", false);
					HeroInformation.Hero.Weapons.Add (selectedItem.Header);					
				}
				if (Type == 1)
				{
					HeroInformation.Hero.Shields.Add (selectedItem.Header);
				}
				if (Type == 2)
				{
					var potion = selectedItem as PotionInformation;
					if (!potion.IsMana)
					{
						// Potion stacks are capped at 4. When full, the price is added back to
						// Money and a status message is shown, but the refresh and save below
						// still run.
						if (HeroInformation.Hero.HealthCount < 4)
						{
							HeroInformation.Hero.HealthCount ++;
						}
						else
						{
							HeroInformation.Hero.Money += selectedItem.Price;
							StatusBar.SharedBar.ShowBar (BarStatus.Error, "Haven't space", 2);
						}
					}
					else
					{
						if (HeroInformation.Hero.ManaCount < 4)
						{
							HeroInformation.Hero.ManaCount ++;
						}
						else
						{
							HeroInformation.Hero.Money += selectedItem.Price;
							StatusBar.SharedBar.ShowBar (BarStatus.Error, "Haven't space", 2);
						}
					}
				}

				if (Type == 3)
				{
					var treasures = selectedItem as TreasuresInformation;
					// For treasures, the purchase itself is handed to the purchase manager with
					// the item's Id.
					IAPManager.PurchaseManager.Buy (treasures.Id);
				}

				// Buttons reflect the new ownership, labels reflect new money and counts, then
				// hero data is saved.
				SetButtonsState (selectedItem);
				SetChars ();

				HeroInformation.Hero.SaveInformation ();
			};
		}
		if (EquipButton != null)
		{
			EquipButton.OnClick += () =>
			{
				if (!IsActive)
					return;

				if (Type == 0)
				{
					// Looked up in the catalog by Header; FirstOrDefault gives null if no entry
					// matches.
					HeroInformation.Hero.Weapon = WeaponInformation.Weapons.FirstOrDefault (w => w.Header == selectedItem.Header);
				}
				if (Type == 1)
				{
					HeroInformation.Hero.Shield = selectedItem as ShieldInformation;
				}

				SetButtonsState (selectedItem);
				SetCurrent ();
				SetChars ();

				HeroInformation.Hero.SaveInformation ();
			};
		}

		// Both read selectedItem, so they must follow SetObjects.
		SetCurrent ();
		SetChars ();
	}

	/// <summary>
	/// Copies the hero's stats and potion counts into the labels found in Start. Commit follows
	/// each text change so it is applied.
	/// </summary>
	void SetChars ()
	{
		level.text = HeroInformation.Hero.Level.ToString ();
		level.Commit ();
		health.text = HeroInformation.Hero.Health.ToString ();
		health.Commit ();
		mana.text = HeroInformation.Hero.Mana.ToString ();
		mana.Commit ();
		damage.text = HeroInformation.Hero.Damage.ToString ();
		damage.Commit ();

		healthCount.text = HeroInformation.Hero.HealthCount.ToString ();
		healthCount.Commit ();
		manaCount.text = HeroInformation.Hero.ManaCount.ToString ();
		manaCount.Commit ();
	}

	void Update ()
	{

	}

	/// <summary>
	/// For each list item, looks up the catalog entry named by the item. Unmatched items stay
	/// unbound and get no click handler. Every iteration resets selectedItem to the catalog's first
	/// entry, so it ends there, not at the first bound item.
	/// </summary>
	public void SetObjects ()
	{
		var i = 0;
		foreach (var item in Items)
		{
			IShopObject kit = null;
			switch (Type)
			{
				case 0:
					kit = WeaponInformation.Weapons.FirstOrDefault (w => w.Header == item.Name);
					selectedItem = WeaponInformation.Weapons [0];
					break;
				case 1:
					kit = ShieldInformation.Shields.FirstOrDefault (w => w.Header == item.Name);
					selectedItem = ShieldInformation.Shields [0];
					break;
				case 2:
					kit = PotionInformation.Potions.FirstOrDefault (p => p.Header == item.Name);
					selectedItem = PotionInformation.Potions [0];
					break;
				case 3:
					kit = TreasuresInformation.Treasures.FirstOrDefault (t => t.Header == item.Name);
					selectedItem = TreasuresInformation.Treasures [0];
					Debug.Log (selectedItem.Sprite);
					break;
			}

			if (kit != null)
			{
				item.SetObject (kit);

				if (selectedItem == null)
				{
					selectedItem = kit;
				}

				// Gives each handler its own index; capturing i would make every handler see the
				// final loop value.
				var iCopy = i;
				item.OnClick += (obj) =>
				{
					// Clicking the item that is already selected does nothing.
					if (iCopy != selectedId)
					{
						selectedItem = obj;

						foreach (var it in Items)
							it.Deselect ();

						selectedId = iCopy;
						// selectedId indexes Items directly, since i counts unbound items too.
						Items [selectedId].Select ();

						SetButtonsState (selectedItem);
					}
				};
			}

			i++;
		}
	}

	/// <summary>
	/// Shows Equip for an owned item and Buy for one not owned. Both are hidden for the equipped
	/// item or one above the hero's level. Later checks override earlier ones: owned and equipped
	/// ends with both hidden. Previews use selectedItem, which every caller passes as obj.
	/// </summary>
	public void SetButtonsState (IShopObject obj)
	{

		if (Type == 0)
		{
			if (HeroInformation.Hero.Weapons.Contains (obj.Header))
			{
				EquipButton.gameObject.SetActive (true);
				BuyButton.gameObject.SetActive (false);
			}
			else
			{
				EquipButton.gameObject.SetActive (false);
				BuyButton.gameObject.SetActive (true);
			}
			if (HeroInformation.Hero.Weapon.Header == obj.Header)
			{
				EquipButton.gameObject.SetActive (false);
				BuyButton.gameObject.SetActive (false);
			}
			if (HeroInformation.Hero.Level < obj.Level)
			{
				EquipButton.gameObject.SetActive (false);
				BuyButton.gameObject.SetActive (false);
			}

			NextSprite.SetSprite (selectedItem.Sprite);
			equipment.SetWeapon (selectedItem.Header);
		}
		if (Type == 1)
		{
			if (HeroInformation.Hero.Shields.Contains (obj.Header))
			{
				EquipButton.gameObject.SetActive (true);
				BuyButton.gameObject.SetActive (false);
			}
			else
			{
				EquipButton.gameObject.SetActive (false);
				BuyButton.gameObject.SetActive (true);
			}
			if (HeroInformation.Hero.Shield.Header == obj.Header)
			{
				EquipButton.gameObject.SetActive (false);
				BuyButton.gameObject.SetActive (false);
			}
			if (HeroInformation.Hero.Level < obj.Level)
			{
				EquipButton.gameObject.SetActive (false);
				BuyButton.gameObject.SetActive (false);
			}

			NextSprite.SetSprite (selectedItem.Sprite);
			equipment.SetShield (selectedItem.Header);
		}
		if (Type == 2)
		{
			// Potions and treasures always show Buy and never Equip. The price text comes from
			// LocalizedPrice, and only treasures fill the title with a Description.
			EquipButton.gameObject.SetActive (false);
			BuyButton.gameObject.SetActive (true);

			CurrentSprite.SetSprite (selectedItem.Sprite);
			NextSprite.SetSprite (selectedItem.Sprite);
			NextPrice.text = selectedItem.LocalizedPrice;
			NextPrice.Commit ();
			NextTitle.text = String.Empty;
			NextTitle.Commit ();
		}
		if (Type == 3)
		{
			EquipButton.gameObject.SetActive (false);
			BuyButton.gameObject.SetActive (true);

			Debug.Log (selectedItem.Sprite);
			CurrentSprite.SetSprite (selectedItem.Sprite);
			NextSprite.SetSprite (selectedItem.Sprite);
			NextPrice.text = selectedItem.LocalizedPrice;
			NextPrice.Commit ();
			NextTitle.text = selectedItem.Description;
			NextTitle.Commit ();
		}
	}

	/// <summary>
	/// For weapons and shields, marks the equipped entry in the list and shows it as current, next
	/// to the selected item's preview. For potions and treasures, both sprites show the selected
	/// item.
	/// </summary>
	public void SetCurrent ()
	{
		if (Type == 0)
		{
			foreach (var item in Items)
				item.UnEquip ();

			// FirstOrDefault gives null when no list item is named after the equipped Header, and
			// Equip then throws.
			Items.FirstOrDefault (t => t.Name == HeroInformation.Hero.Weapon.Header).Equip ();

			CurrentSprite.SetSprite (HeroInformation.Hero.Weapon.Sprite);

			NextSprite.SetSprite (selectedItem.Sprite);
			equipment.SetWeapon (selectedItem.Header);
		}
		if (Type == 1)
		{
			foreach (var item in Items)
				item.UnEquip ();

			Items.FirstOrDefault (t => t.Name == HeroInformation.Hero.Shield.Header).Equip ();

			CurrentSprite.SetSprite (HeroInformation.Hero.Shield.Sprite);

			NextSprite.SetSprite (selectedItem.Sprite);
			equipment.SetShield (selectedItem.Header);
		}
		if (Type == 2)
		{
			CurrentSprite.SetSprite (selectedItem.Sprite);
			NextSprite.SetSprite (selectedItem.Sprite);
			NextPrice.text = selectedItem.LocalizedPrice;
			NextPrice.Commit ();
			NextTitle.text = String.Empty;
			NextTitle.Commit ();
		}

		if (Type == 3)
		{
			// If Start ran before purchase initialization finished, selectedItem is still null
			// here. The exception is swallowed and the labels keep their old contents.
			try
			{
				CurrentSprite.SetSprite (selectedItem.Sprite);
				NextSprite.SetSprite (selectedItem.Sprite);
				NextPrice.text = selectedItem.LocalizedPrice;
				NextPrice.Commit ();
				NextTitle.text = selectedItem.Description;
				NextTitle.Commit ();
			}
			catch (Exception)
			{

			}
		}
	}

	/// <summary>
	/// The dialog calls this when this tab is chosen. It refreshes the current item and buttons
	/// from the hero's present state.
	/// </summary>
	public void Activate ()
	{
		IsActive = true;
		SetCurrent ();
		SetButtonsState (selectedItem);
	}
}
