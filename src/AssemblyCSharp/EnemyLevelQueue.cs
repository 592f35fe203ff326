/*
 * One enemy spawn entry for a level: which prefab, how many, in which wave, and its weapon, damage
 * and health.
 */
using System.Xml.Serialization;

namespace AssemblyCSharp
{
    public class EnemyLevelQueue
    {
        public string PrefabName { get; set; }
        public int Count { get; set; }
        public int WaveNumber { get; set; }
        public string WeaponPrefabName { get; set; }
        public int Damage { get; set; }
        public int Health { get; set; }
    }
}
