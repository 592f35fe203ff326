/*
 * Keeps the player's persistent state in one shared instance, Hero, built once on first use. The
 * constructor reads every stat, currency, potion count, equipped item and owned-item list from
 * PlayerPrefs, with fallback defaults. SaveInformation writes them back under the same keys and
 * flushes them. The Health, Damage and Mana getters add the equipped shield's or weapon's bonus to
 * the stored base value, while the setters and saving touch only the base. TempInformation carries
 * per-level results that are never saved.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// Holds the results of the level just played: money and experience earned, and whether it was
    /// lost. SaveInformation does not store it, so it lasts only for the running session.
    /// </summary>
    public class TempInformation
    {
        private bool _isLose;

        public TempInformation()
        {

        }

        public int LevelMoneyProfit { get; set; }
        public int LevelExperienceProfit { get; set; }

        public bool IsLose
        {
            get
            {
                return _isLose;
            }
            set
            {
                _isLose = value;
            }
        }
    }

    public class HeroInformation
    {
        private int health;
        private int damage;
        private int mana;
        private WeaponInformation weapon;
        private ShieldInformation shield;
        private int level;
        private int money;
        private int gems;
        private int experience;
        private int healthCount;
        private int manaCount;
        private List<string> weapons;
        private List<string> shields;
        private int locationLevel;

        public TempInformation TempInformation = new TempInformation();

        private HeroInformation()
        {
            // Each key falls back to its default only when absent, so a fresh profile starts with
            // 100 health, 100 mana, 10 base damage, level 1, 100 money and 5 gems.
            health = PlayerPrefs.GetInt("Health", 100);
            mana = PlayerPrefs.GetInt("Mana", 100);
            damage = PlayerPrefs.GetInt("Damage", 10);
            Level = PlayerPrefs.GetInt("Level", 1);
            this.Money = PlayerPrefs.GetInt("Money", 100);
            this.Gems = PlayerPrefs.GetInt("Gems", 5);
            this.Experience = PlayerPrefs.GetInt("Experience", 0);
            // Equipment is stored by Id and resolved against the static catalogs. SingleOrDefault
            // gives null when no entry has that Id and throws if two entries share it. The default
            // Id 0 picks the first catalog entry.
            this.Weapon = WeaponInformation.Weapons.SingleOrDefault(w => w.Id == PlayerPrefs.GetInt("WeaponId", 0));
            this.Shield = ShieldInformation.Shields.SingleOrDefault(s => s.Id == PlayerPrefs.GetInt("ShieldId", 0));
            this.HealthCount = PlayerPrefs.GetInt("HealthCount", 3);
            this.ManaCount = PlayerPrefs.GetInt("ManaCount", 3);
            this.LocationLevel = PlayerPrefs.GetInt("LocationLevel", 0);

            this.Weapons = new List<string>();
            // Owned items are saved as names each followed by a colon, e.g. "blunt01:dagger01:",
            // and RemoveEmptyEntries drops the empty piece after the final colon. A saved empty
            // string yields an empty list, not the default, because the key exists.
            this.Weapons.AddRange(PlayerPrefs.GetString("Weapons", "blunt01")
                .Split(new[] {":"}, StringSplitOptions.RemoveEmptyEntries));

            this.Shields = new List<string>();
            this.Shields.AddRange(PlayerPrefs.GetString("Shields", "silver")
                .Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Built by a static initializer, so loading happens once per run on first access, and the
        /// WeaponInformation and ShieldInformation catalogs are read at that moment.
        /// </summary>
        public static HeroInformation Hero = new HeroInformation();

        public int Health
        {
            get
            {
                // The getter returns base plus shield bonus but the setter stores only the base,
                // so Health = Health + 5 also folds the shield bonus into the base. A null Shield
                // makes the getter throw.
                return this.health + this.Shield.Health;
            }
            set
            {
                this.health = value;
            }
        }

        public int Damage
        {
            get
            {
                // With the defaults, base 10 plus the Id 0 weapon's 18 gives 28.
                return this.damage + this.Weapon.Damage;
            }
            set
            {
                this.damage = value;
            }
        }

        public int Mana
        {
            get
            {
                return this.mana + this.Shield.Mana; 
            }
            set
            {
                this.mana = value;
            }
        }

        public WeaponInformation Weapon
        {
            get
            {
                return this.weapon;
            }
            set
            {
                this.weapon = value;
            }
        }

        public ShieldInformation Shield
        {
            get
            {
                return this.shield;
            }
            set
            {
                this.shield = value;
            }
        }

        public int Level
        {
            get
            {
                return this.level;
            }
            set
            {
                this.level = value;
            }
        }

        public int Money
        {
            get
            {
                return this.money;
            }
            set
            {
                this.money = value;
            }
        }

        public int Gems
        {
            get
            {
                return this.gems;
            }
            set
            {
                this.gems = value;
            }
        }

        public int Experience
        {
            get
            {
                return this.experience;
            }
            set
            {
                this.experience = value;
            }
        }

        public int HealthCount
        {
            get
            {
                return this.healthCount;
            }
            set
            {
                this.healthCount = value;
            }
        }

        public int ManaCount
        {
            get
            {
                return this.manaCount;
            }
            set
            {
                this.manaCount = value;
            }
        }

        public List<string> Weapons
        {
            get
            {
                return this.weapons;
            }
            set
            {
                this.weapons = value;
            }
        }

        public List<string> Shields
        {
            get
            {
                return this.shields;
            }
            set
            {
                this.shields = value;
            }
        }

        public int LocationLevel
        {
            get
            {
                return this.locationLevel;
            }
            set
            {
                this.locationLevel = value;
            }
        }

        public void SaveInformation()
        {
            // Writes the raw fields, not the properties, so equipment bonuses never enter the
            // saved base stats. Weapon and Shield must be set, because their Ids are read here.
            PlayerPrefs.SetInt("Health", this.health);
            PlayerPrefs.SetInt("Mana", this.mana);
            PlayerPrefs.SetInt("Damage", this.damage);
            PlayerPrefs.SetInt("Level", this.Level);
            PlayerPrefs.SetInt("Money", this.Money);
            PlayerPrefs.SetInt("Experience", this.Experience);
            PlayerPrefs.SetInt("WeaponId", this.Weapon.Id);
            PlayerPrefs.SetInt("ShieldId", this.Shield.Id);
            PlayerPrefs.SetInt("HealthCount", this.HealthCount);
            PlayerPrefs.SetInt("ManaCount", this.ManaCount);
            PlayerPrefs.SetInt("Gems", this.Gems);
            PlayerPrefs.SetInt("LocationLevel", this.LocationLevel);

            var builder = new StringBuilder();
            // Each name gets a trailing colon to match the split in the constructor. A name
            // containing a colon would not come back as one entry.
            foreach (string shield in this.Shields)
            {
                builder.AppendFormat("{0}:", shield); 
            }

            PlayerPrefs.SetString("Shields", builder.ToString());

            builder = new StringBuilder();
            foreach (string weapon in this.Weapons)
            {
                builder.AppendFormat("{0}:", weapon);
            }

            PlayerPrefs.SetString("Weapons", builder.ToString());
            PlayerPrefs.Save();
        }

        public int ExperienceToNextLevel()
        {
            // Example: at Level 2 with 250 Experience, ExperienceToLevel(3) is 600, so 350
            // remains. The result goes negative once Experience passes that threshold.
            var nextLevel = this.Level + 1;
            var experienceToNextLevel = ExperienceToLevel(nextLevel);
            
            return experienceToNextLevel - this.Experience;
        }

        public int ExperienceToLevel(int level)
        {
            // Recursion stops only at 0, so level must be non-negative. The total is
            // 100·(1+2+…+level) = 50·level·(level+1); for level 3 that is 100+200+300 = 600.
            if (level == 0)
                return 0;

            return ExperienceToLevel(level - 1) + 100 * level;
        }
    }
}
