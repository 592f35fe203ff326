using System;
using System.Linq;
using AssemblyCSharp;
using Example;
using UnityEngine;
using Xunit;

// The engine and the scripts keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the game afresh for a test, through the start program's scenes.</summary>
    public static class Game
    {
        static Game()
        {
            Scenes.Register();
        }

        /// <summary>
        /// Clears the engine, the saved progress and the stand-ins' records, saves the given ints
        /// and strings ("Level", 5, "Weapons", "blunt01:"...) and loads the hero from them.
        /// </summary>
        public static void Fresh(params object[] prefs)
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            for (int i = 0; i < prefs.Length; i += 2)
            {
                if (prefs[i + 1] is string)
                {
                    PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
                }
                else
                {
                    PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
                }
            }
            HeroInformation.Hero = (HeroInformation)Activator.CreateInstance(typeof(HeroInformation), true);
            SocialAchievement.Achievements = SocialAchievementLoader.LoadAchievements();
            IAPManager.PurchaseManager = null;
            GoogleGamesBinding.Reset();
            TapjoyPlugin.Reset();
            com.pririrex.iab.IabPlugin.Reset();
            Commands.Paced = false;
            Screen.SetResolution(1280, 720, false);
            Engine.Log.Clear();
        }

        /// <summary>Launches the game as the start does, lets the store answer, then loads the scene.</summary>
        public static void Start(string scene, params object[] prefs)
        {
            Fresh(prefs);
            Engine.LoadScene("LoadingLevel");
            Engine.Frame();
            Engine.Frame();
            Engine.LoadScene(scene);
            Engine.Frame();
        }

        public static T Find<T>(string name) where T : Component
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        /// <summary>The text the named text mesh shows.</summary>
        public static string Text(string name)
        {
            return Find<tk2dTextMesh>(name).CommittedText;
        }

        /// <summary>Whether the named text shows that text on screen now.</summary>
        public static bool Shows(string name, string text)
        {
            return Commands.Show().Contains("  " + name + ": " + text + Environment.NewLine);
        }

        public static bool Logged(string text)
        {
            return Engine.Log.Any(l => l.Contains(text));
        }
    }
}
