/*
 * Defines the shop catalog: four item kinds that expose header, sprite, price, localized price,
 * description, level, currency flag and category through IShopObject, each with a static list of
 * every entry. Weapon, shield and potion prices are fixed numbers shown via ToString. Treasure
 * entries take their price and title from the store's item list, matched by Id and cached on first
 * success. HeroInformation resolves its equipped weapon and shield from these lists by Id and adds
 * their bonuses to its base stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
    /// <summary>
    /// Store products. Each Id must equal an id passed to the purchase manager's Initialize, or
    /// LocalizedPrice and Description find no match.
    /// </summary>
    public class TreasuresInformation : IShopObject
    {
        /// <summary>
        /// Price is never set in these entries, so it stays 0 for each one; displayed prices come
        /// from LocalizedPrice instead.
        /// </summary>
        public static List<TreasuresInformation> Treasures = new List<TreasuresInformation>
        {
            new TreasuresInformation { Header= "coins0", IsGems = false, Level = 0, Sprite = "coins-1", Id = "com.pririrex.warrior.coins0"},
            new TreasuresInformation { Header= "coins1", IsGems = false, Level = 0, Sprite = "coins-3", Id = "com.pririrex.warrior.coins1"},
            new TreasuresInformation { Header= "coins2", IsGems = false, Level = 0, Sprite = "coins-5", Id = "com.pririrex.warrior.coins2"},
            new TreasuresInformation { Header= "coins3", IsGems = false, Level = 0, Sprite = "coins-10", Id = "com.pririrex.warrior.coins3"},
            new TreasuresInformation { Header= "coins4", IsGems = false, Level = 0, Sprite = "coins-30", Id = "com.pririrex.warrior.coins4"},
            new TreasuresInformation { Header= "coins5", IsGems = false, Level = 0, Sprite = "coins-50", Id = "com.pririrex.warrior.coins5"},
            new TreasuresInformation { Header= "coins6", IsGems = false, Level = 0, Sprite = "coins-100", Id = "com.pririrex.warrior.coins6"},
            
            new TreasuresInformation { Header= "gems00", IsGems = false, Level = 0, Sprite = "diamonds-1", Id = "com.pririrex.warrior.gems00"},
            new TreasuresInformation { Header= "gems1", IsGems = false, Level = 0, Sprite = "diamonds-3", Id = "com.pririrex.warrior.gems1"},
            new TreasuresInformation { Header= "gems2", IsGems = false, Level = 0, Sprite = "diamonds-5", Id = "com.pririrex.warrior.gems2"},
            new TreasuresInformation { Header= "gems3", IsGems = false, Level = 0, Sprite = "diamonds-10", Id = "com.pririrex.warrior.gems3"},
            new TreasuresInformation { Header= "gems4", IsGems = false, Level = 0, Sprite = "diamonds-30", Id = "com.pririrex.warrior.gems4"},
            new TreasuresInformation { Header= "gems5", IsGems = false, Level = 0, Sprite = "diamonds-50", Id = "com.pririrex.warrior.gems5"},
            new TreasuresInformation { Header= "gems6", IsGems = false, Level = 0, Sprite = "diamonds-100", Id = "com.pririrex.warrior.gems6"},

            new TreasuresInformation { Header = "gcpack", IsGems = false, Level = 0, Sprite = "megapack", Id = "com.pririrex.warrior.gcpack"},
        };

        public string Header { get; set; }
        public string Sprite { get; set; }
        public int Price { get; set; }

        public string LocalizedPrice
        {
            get
            {
                // Lazy lookup: the first call that finds a store item with this Id caches it in
                // Item, and later calls skip the search. While none is found, the search repeats
                // on every call and an empty string is returned.
                if (this.Item == null)
                {
                    if (IAPManager.PurchaseManager != null)
                    {
                        // FirstOrDefault takes the first match, so duplicate store ids resolve to
                        // the earliest item.
                        var item = IAPManager.PurchaseManager.Items.FirstOrDefault(i => i.Id == this.Id);

                        if (item != null)
                        {
                            this.Item = item;
                            return this.Item.Price;
                        }
                    }
                }
                else
                {
                    return this.Item.Price;
                }

                return string.Empty; 
            }
        }

        /// <summary>
        /// Shared cache for LocalizedPrice and Description; either getter can fill it. Once set it
        /// is never cleared, so a store list replaced later is not seen.
        /// </summary>
        public ItemInformation Item { get; set; }

        public string Description
        {
            get
            {
                // Same lookup as LocalizedPrice, but returns the store item's Title.
                if (this.Item == null)
                {
                    if (IAPManager.PurchaseManager != null)
                    {
                        var item = IAPManager.PurchaseManager.Items.FirstOrDefault(i => i.Id == this.Id);

                        if (item != null)
                        {
                            this.Item = item;
                            return this.Item.Title;
                        }
                    }
                }
                else
                {
                    return this.Item.Title;
                }

                return string.Empty; 
            }
        }

        public int Level { get; set; }
        public bool IsGems { get; set; }
        public string Id { get; set; }

        public InformationType Type
        {
            get
            {
                return InformationType.Trasures;
            }
        }
    }

    public class PotionInformation : IShopObject
    {
        /// <summary>
        /// Two fixed entries, told apart by IsMana, with prices 500 and 1000 and IsGems false.
        /// </summary>
        public static List<PotionInformation> Potions = new List<PotionInformation>
        {
            new PotionInformation { Header= "Health", IsGems = false, IsMana = false, Price = 500, Sprite = "health"},
            new PotionInformation { Header= "Mana", IsGems = false, IsMana = true, Price = 1000, Sprite = "mana"}
        };

        public string Header { get; set; }
        public string Sprite { get; set; }
        public int Price { get; set; }

        public string LocalizedPrice
        {
            get
            {
                // Plain integer text with no currency formatting, e.g. 500 shows as "500".
                return Price.ToString(); 
            }
        }

        /// <summary>
        /// Potions have no description text, so shop views get an empty string.
        /// </summary>
        public string Description
        {
            get
            {
                return string.Empty; 
            }
        }

        public int Level { get; set; }
        public bool IsGems { get; set; }

        public InformationType Type
        {
            get
            {
                return InformationType.Potion;
            }
        }

        public bool IsMana { get; set; }
    }

    public class WeaponInformation : IShopObject
    {
        /// <summary>
        /// Id equals each entry's index in the list, and HeroInformation stores the equipped weapon
        /// by that Id. Price pairs with IsGems and Level, e.g. dagger01 has Price 2900, Level 6 and
        /// IsGems false.
        /// </summary>
        public static List<WeaponInformation> Weapons = new List<WeaponInformation>
        {
            new WeaponInformation { Damage = 18, Header = "blunt01", Sprite = "blunt01", Price = 0, Level = 0, Id = 0, IsGems = false},

            new WeaponInformation { Damage = 31, Header = "blunt02", Sprite = "blunt02", Price = 35, Level = 0, Id = 1, IsGems = true},
            new WeaponInformation { Damage = 73, Header = "blunt03", Sprite = "blunt03", Price = 25000, Level = 20, Id = 2, IsGems = false},
            new WeaponInformation { Damage = 73, Header = "blunt04", Sprite = "blunt04", Price = 420, Level = 0, Id = 3, IsGems = true},
            
            new WeaponInformation { Damage = 32, Header = "dagger01", Sprite = "dagger01", Price = 2900, Level = 6, Id = 4, IsGems = false},
            new WeaponInformation { Damage = 48, Header = "dagger02", Sprite = "dagger02", Price = 8200, Level = 11, Id = 5, IsGems = false},
            new WeaponInformation { Damage = 49, Header = "dagger03", Sprite = "dagger03", Price = 80, Level = 0, Id = 6, IsGems = true},

            new WeaponInformation { Damage = 97, Header = "axe01", Sprite = "axe01", Price = 60000, Level = 32, Id = 7, IsGems = false},
            new WeaponInformation { Damage = 322, Header = "axe02", Sprite = "axe02", Price = 3500, Level = 0, Id = 8, IsGems = true},

            new WeaponInformation { Damage = 169, Header = "sword01", Sprite = "sword", Price = 1900, Level = 0, Id = 9, IsGems = true},
            new WeaponInformation { Damage = 499, Header = "hammer01", Sprite = "hammer", Price = 5000, Level = 0, Id = 10, IsGems = true},
        };

        public string Description
        {
            get
            {
                // E.g. blunt01 yields "Attack: +18".
                return String.Format("Attack: +{0}", Damage);
            }
        }

        public InformationType Type
        {
            get 
            {
                return InformationType.Weapon;
            }
        }

        public int Damage { get; set; }
        public string Header { get; set; }
        public string Sprite { get; set; }
        public int Price { get; set; }

        public string LocalizedPrice
        {
            get
            {
                return Price.ToString();
            }
        }

        public int Level { get; set; }
        public int Id { get; set; }
        public bool IsGems { get; set; }
    }

    public class ShieldInformation : IShopObject
    {
        /// <summary>
        /// Ids run 0 to 4 in list order. Id 0, "silver", is the free default shield and gives a new
        /// profile +33 health and no mana.
        /// </summary>
        public static List<ShieldInformation> Shields = new List<ShieldInformation>
        {  
            new ShieldInformation { Health = 33, Mana = 0, Header = "silver", Sprite = "silver", Price = 0, Level = 0, Id = 0, IsGems = false},
            new ShieldInformation { Health = 99, Mana = 53, Header = "tamplier", Sprite = "tamplier", Price = 19000, Level = 23, Id = 1, IsGems = false},
            new ShieldInformation { Health = 52, Mana = 21, Header = "magicsign", Sprite = "magicsign", Price = 5200, Level = 8, Id = 2, IsGems = false},
            new ShieldInformation { Health = 99, Mana = 53, Header = "frenchking", Sprite = "frenchking", Price = 499, Level = 0, Id = 3, IsGems = true},
            new ShieldInformation { Health = 200, Mana = 100, Header = "goldEye", Sprite = "goldeneye", Price = 899, Level = 0, Id = 4, IsGems = true}
        };

        public string Description
        {
            get
            {
                // E.g. magicsign yields "Health: +52 \r\n Mana: +21", with the CR-LF splitting it
                // over two lines.
                return String.Format("Health: +{0} \r\n Mana: +{1}", this.Health, this.Mana);
            }
        }

        public InformationType Type
        {
            get
            {
                return InformationType.Shield;
            }
        }

        public int Health { get; set; }
        public int Mana { get; set; }
        public string Header { get; set; }
        public string Sprite { get; set; }
        public int Price { get; set; }

        public string LocalizedPrice
        {
            get
            {
                return Price.ToString();
            }
        }

        public int Level { get; set; }
        public int Id { get; set; }
        public bool IsGems { get; set; }
    }
}
