/*
 * A level's enemy queue entries, plus the coefficients that scale its money and experience
 * rewards.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AssemblyCSharp
{
    public class Level
    {
        public List<EnemyLevelQueue> Queue { get; set; }
        public float MoneyCoefficient { get; set; }
        public float ExperienceCoefficient { get; set; }
    }
}
