/*
 * Deserializes the achievement list from an XML TextAsset, then restores each entry's saved
 * progress from PlayerPrefs before returning it. The parameterless overload reads the resource
 * named AchievementsAndroid through Resources.Load and passes it to the first overload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

namespace AssemblyCSharp
{
	public class SocialAchievementLoader
	{
		public static List<SocialAchievement> LoadAchievements (TextAsset xmlFile)
		{
			var stringReader = new StringReader (xmlFile.text);
			var reader = XmlReader.Create (stringReader);
			var serializer = new XmlSerializer (typeof(List<SocialAchievement>));

			List<SocialAchievement> achievements = 
				serializer.Deserialize (reader) as List<SocialAchievement>;

			// Runs after deserialization, so the saved count replaces whatever CurrentValue the
			// XML held. A missing key gives 0.
			foreach (var achievement in achievements)
			{
				achievement.LoadProgress ();
			}

			return achievements;
		}

		public static List<SocialAchievement> LoadAchievements ()
		{		
			TextAsset achievementsFile = 
				Resources.Load ("AchievementsAndroid", typeof(TextAsset)) as TextAsset;
			
			return LoadAchievements (achievementsFile);
		}

		public static void SaveAchievements ()
		{
			var str = "Gems 0 (Angry Warrior Fantssy Slasher)";
			var ind = str.IndexOf ('(');
			if (ind >= 0)
				str = str.Remove (ind);

			Debug.Log (str);
			
			return;
		}
	}
}
