/*
 * Holds one achievement's target and progress, saved per Id in PlayerPrefs. The static list is
 * loaded from XML when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace AssemblyCSharp
{
	public class SocialAchievement  
	{
		
		[NonSerialized]
		public static List<SocialAchievement> Achievements = SocialAchievementLoader.LoadAchievements ();
			

		public string Id { get; set; }

		public int TargetValue  { get; set; }

		public int CurrentValue  { get; set; }

		/// <summary>
		/// Float division, so a TargetValue of 0 yields infinity or NaN instead of throwing.
		/// </summary>
		public float Percent { get { return (float)CurrentValue / TargetValue * 100; } }

		public void LoadProgress ()
		{
			CurrentValue = PlayerPrefs.GetInt ("SocialAchievement_" + Id, 0);
		}

		public void SaveProgress ()
		{
			PlayerPrefs.SetInt ("SocialAchievement_" + Id, CurrentValue);
		}
	}

}
