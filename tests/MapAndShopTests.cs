/*
 * Drives the map and the shop through simulated clicks and reads the results from Commands.Show,
 * HeroInformation.Hero, PlayerPrefs and the counters of GoogleGamesBinding and TapjoyPlugin.
 * ButtonsOnScreen and LevelButtons parse the "Buttons: " line of the screen dump, and Hero packs
 * the hero's state into one string so a refused purchase can be checked by comparing two
 * snapshots. Each test begins with Game.Start, which resets the engine, the saved values and those
 * counters before loading the scene.
 */
using System;
using System.Linq;
using AssemblyCSharp;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MapAndShopTests
    {
        private static string[] ButtonsOnScreen()
        {
            // Takes the one dump line that starts with "Buttons: " and splits the rest on ", ";
            // First throws if the dump has no such line.
            string line = Commands.Show().Split(Environment.NewLine).First(l => l.StartsWith("Buttons: "));
            return line.Substring("Buttons: ".Length).Split(", ");
        }

        private static string[] LevelButtons()
        {
            // Sorting lets the comparisons below ignore the order in which the map lists its level
            // buttons.
            return ButtonsOnScreen().Where(b => b.StartsWith("Level") && b.EndsWith("Button")).OrderBy(b => b).ToArray();
        }

        private static string Hero()
        {
            var hero = HeroInformation.Hero;
            // Money, gems, both potion counts, the equipped weapon and the owned weapons joined
            // with spaces; two equal strings mean none of these changed.
            return string.Join(" ", hero.Money, hero.Gems, hero.HealthCount, hero.ManaCount, hero.Weapon.Header, string.Join(",", hero.Weapons));
        }

        [Fact]
        public void MapShowsLocksLevelButtonsShopSignInAndOffers()
        {
            // With SocialHelper_Rejected saved as 1, the hero is expected to stay signed out until
            // RatingButton is clicked.
            Game.Start("MapLevel", "SocialHelper_Rejected", 1);
            Assert.True(Game.Shows("Location1Lock", "Opens at level 5"));
            Assert.True(Game.Shows("Location2Lock", "Opens at level 15"));
            Assert.True(Game.Shows("Location3Lock", "Opens at level 30"));
            Assert.Equal(new[] { "Level1Button", "Level3Button" }, LevelButtons());

            // A level button opens the shop with a Fight button and that level's number; ShopClose
            // hides it, and ShopButton reopens it without Fight.
            Commands.Click("Level1Button");
            Assert.Contains("Fight", ButtonsOnScreen());
            Assert.True(Game.Shows("LevelTextMesh", "1"));
            Commands.Click("ShopClose");
            Assert.DoesNotContain("ShopClose", ButtonsOnScreen());
            Commands.Click("ShopButton");
            Assert.Contains("ShopClose", ButtonsOnScreen());
            Assert.DoesNotContain("Fight", ButtonsOnScreen());
            Commands.Click("ShopClose");

            Assert.False(GoogleGamesBinding.GetIsSignedIn());
            Commands.Click("RatingButton");
            // RatingButton signs in despite the saved rejection; between them, the two buttons
            // show the leaderboard and the achievements once each.
            Assert.True(GoogleGamesBinding.GetIsSignedIn());
            Commands.Click("AchievementsButton");
            Assert.Equal(1, GoogleGamesBinding.LeaderboardsShown);
            Assert.Equal(1, GoogleGamesBinding.AchievementsShown);
            Commands.Click("FreeGemsButton");
            Commands.Click("FreeGemsButton1");
            // Each free-gems button opens one offer wall, so the count is two, and neither shows a
            // full-screen ad.
            Assert.Equal(2, TapjoyPlugin.OffersShown);
            Assert.Equal(0, TapjoyPlugin.FullScreenAdsShown);
        }

        [Fact]
        public void LocksLiftAndLevelButtonsWidenWithHeroLevel()
        {
            int[] levels = { 5, 15, 30 };
            // Row i lists every level button the map may offer at levels[i]: level 5 adds Level0,
            // 15 adds Level2 and 30 adds Level4 to Level1 and Level3.
            string[][] allowed =
            {
                new[] { "Level0Button", "Level1Button", "Level3Button" },
                new[] { "Level0Button", "Level1Button", "Level2Button", "Level3Button" },
                new[] { "Level0Button", "Level1Button", "Level2Button", "Level3Button", "Level4Button" }
            };
            for (int i = 0; i < levels.Length; i++)
            {
                Game.Start("MapLevel", "Level", levels[i]);
                Assert.False(Game.Shows("Location1Lock", "Opens at level 5"));
                // i < 1 holds only at level 5, the one level below 15; likewise i < 2 holds for 5
                // and 15, both below 30.
                Assert.Equal(i < 1, Game.Shows("Location2Lock", "Opens at level 15"));
                Assert.Equal(i < 2, Game.Shows("Location3Lock", "Opens at level 30"));
                var seen = new string[0];
                // Twenty seeds, each with a fresh map load, must each show exactly two allowed
                // buttons and must together show every allowed button; a button that never turns
                // up in twenty loads fails the final comparison.
                for (int seed = 0; seed < 20; seed++)
                {
                    UnityEngine.Random.seed = seed;
                    Engine.LoadScene("MapLevel");
                    Engine.Frame();
                    string[] shown = LevelButtons();
                    Assert.Equal(2, shown.Length);
                    Assert.Empty(shown.Except(allowed[i]));
                    seen = seen.Union(shown).ToArray();
                }
                Assert.Equal(allowed[i], seen.OrderBy(b => b));
            }
        }

        [Fact]
        public void EachLostBattleShowsOneFullScreenAdOnTheMap()
        {
            Game.Start("Level1");
            var music = Game.Find<AudioSource>("SoundManager");
            // Two rounds check that the ad count rises by one per loss, and that the map clears
            // IsLose so it is not shown again for the same loss.
            for (int loss = 1; loss <= 2; loss++)
            {
                Assert.Equal("battle", music.clip.name);
                HeroInformation.Hero.TempInformation.IsLose = true;
                Engine.LoadScene("MapLevel");
                Engine.Frame();
                Assert.Equal(loss, TapjoyPlugin.FullScreenAdsShown);
                Assert.False(HeroInformation.Hero.TempInformation.IsLose);
                // The map switches the music from the battle clip to intro, and loading Level1
                // switches it back for the next round.
                Assert.Equal("intro", music.clip.name);
                Engine.LoadScene("Level1");
                Engine.Frame();
            }
        }

        [Fact]
        public void ShopBuysPotionAndGemWeaponEquipsItAndFights()
        {
            // Starting with 1200 coins and 40 gems, the health potion takes 500 coins (1200 to
            // 700), and blunt02, priced 35 in gems as its diamonds sprite shows, leaves 5 gems.
            Game.Start("MapLevel", "Money", 1200, "Gems", 40);
            Commands.Click("Level1Button");
            Assert.True(Game.Shows("blunt02Price", "35"));
            Assert.Equal("diamonds-1", Game.Find<tk2dSprite>("blunt02Currency").CurrentSprite.name);
            Assert.True(Game.Shows("dagger01MinimumLevelText", "6"));
            Commands.Click("Potions");
            Assert.Equal("potions-on", Game.Find<tk2dSprite>("PotionsTab").CurrentSprite.name);
            Commands.Click("Health");
            Commands.Click("PotionsBuy");
            Assert.Equal(4, HeroInformation.Hero.HealthCount);
            Assert.Equal(700, HeroInformation.Hero.Money);
            // The saved values are checked as well as the live hero, so a purchase has to be
            // written to PlayerPrefs at once.
            Assert.Equal(4, PlayerPrefs.GetInt("HealthCount"));
            Assert.Equal(700, PlayerPrefs.GetInt("Money"));
            Assert.True(Game.Shows("HealthCountTextMesh", "4"));

            Commands.Click("Weapons");
            // Damage is 28 with the starting weapon; after equipping blunt02 it is 41, and
            // WeaponId is saved as 1.
            Assert.True(Game.Shows("DamageTextMesh", "28"));
            Commands.Click("blunt02");
            Commands.Click("WeaponsBuy");
            Assert.Equal(5, HeroInformation.Hero.Gems);
            Assert.Contains("blunt02", PlayerPrefs.GetString("Weapons"));
            Commands.Click("WeaponsEquip");
            Assert.Equal("blunt02", HeroInformation.Hero.Weapon.Header);
            Assert.Equal(1, PlayerPrefs.GetInt("WeaponId"));
            Assert.True(Game.Shows("DamageTextMesh", "41"));
            Assert.True(GameObject.Find("blunt02Equipped").activeInHierarchy);
            var hand = GameObject.Find("Hand").transform;
            // The hand holds exactly one child, the blunt02 copy, so equipping replaces the
            // earlier weapon model rather than adding a second one.
            Assert.Equal(new[] { "blunt02(Clone)" }, Enumerable.Range(0, hand.childCount).Select(k => hand.GetChild(k).name));

            Commands.Click("Fight");
            Assert.Equal("Level1", Application.loadedLevelName);
        }

        [Fact]
        public void ShopRefusalsLeaveTheHeroUnchangedAndSayWhy()
        {
            // 600 coins, no saved gems and four health potions set up one refusal per reason; the
            // snapshot taken once must still match after each refusal.
            Game.Start("MapLevel", "Money", 600, "HealthCount", 4);
            Commands.Click("ShopButton");
            string before = Hero();

            Commands.Click("blunt04");
            var weaponsBuy = Game.Find<tk2dUIItem>("WeaponsBuy");
            Commands.Click("WeaponsBuy");
            Assert.True(Game.Shows("StatusBar", "Haven't gems"));
            Assert.Equal(before, Hero());

            Commands.Click("dagger01");
            // Selecting dagger01, which needs level 6, removes WeaponsBuy from the scene; the
            // reference kept from before is clicked directly to check that the buy handler itself
            // refuses.
            Assert.Null(GameObject.Find("WeaponsBuy"));
            weaponsBuy.SimulateClick();
            Assert.True(Game.Shows("StatusBar", "Haven't experience"));
            Assert.Equal(before, Hero());

            Commands.Click("Potions");
            Commands.Click("Mana");
            Commands.Click("PotionsBuy");
            // Mana is refused for money at 600 coins, while health below is refused only for
            // space: four potions, the count the purchase test reaches, leave no room for another.
            Assert.True(Game.Shows("StatusBar", "Haven't money"));
            Assert.Equal(before, Hero());

            Commands.Click("Health");
            Commands.Click("PotionsBuy");
            Assert.True(Game.Shows("StatusBar", "Haven't space"));
            Assert.Equal(before, Hero());
            // The saved money is checked too, so a refusal must write nothing.
            Assert.Equal(600, PlayerPrefs.GetInt("Money"));
        }

        [Fact]
        public void ShopOpenedTwiceFightsOnceForTheLastLevel()
        {
            Game.Start("MapLevel");
            Commands.Click("Level1Button");
            Commands.Click("ShopClose");
            Commands.Click("Level3Button");
            // Level1Button and then Level3Button open the shop twice; a single Fight must queue
            // exactly one Wait clone, and the next frame loads Level3, the last level chosen.
            Game.Find<tk2dUIItem>("Fight").SimulateClick();
            Assert.Single(Engine.SceneObjects(), g => g.name == "Wait(Clone)");
            Engine.Frame();
            Assert.Equal("Level3", Application.loadedLevelName);
        }

        [Fact]
        public void MoreGamesListsTheServersGamesOpensDownloadsAndCloses()
        {
            Game.Start("MapLevel");
            // The list is built during Game.Start from what Scenes.MoreGamesUrl returns, one
            // MoreGamesItem per game under Content.
            var items = GameObject.Find("Content").GetComponentsInChildren<MoreGamesItem>();
            Assert.Equal(new[] { "Sample Game One", "Sample Game Two", "Sample Game Three" }, items.Select(i => i.Header.CommittedText));
            Assert.Equal("Another placeholder entry, with a blank image.", items[1].Description.CommittedText);
            Assert.Equal(64, items[0].Sprite.CurrentSprite.texture.width);
            Assert.True(Game.Find<tk2dUIScrollableArea>("MoreGamesScroll").ContentLength > 0);
            Assert.False(Game.Shows("GameHeader", "Sample Game One"));

            Commands.Click("MoreGamesButton");
            Assert.True(Game.Shows("GameHeader", "Sample Game Two"));
            Commands.Click("Download");
            // Download opens the server URL plus "download/" and the game's path, which the engine
            // records as an OpenURL log line.
            Assert.True(Game.Logged("OpenURL: " + Scenes.MoreGamesUrl + "download/sample-game-one"));
            Commands.Click("MoreGamesClose");
            Assert.False(Game.Shows("GameHeader", "Sample Game Two"));
            Assert.False(Game.Logged("More games Load Failed"));
        }

        [Fact]
        public void MoreGamesFailedLoadIsLoggedAndBuildsNothing()
        {
            string url = Scenes.MoreGamesUrl;
            try
            {
                // Scenes.MoreGamesUrl is static and shared by every test, so the finally block
                // restores it; the local address set here makes the load fail.
                Scenes.MoreGamesUrl = "http://127.0.0.1:9/";
                Game.Start("MapLevel");
                Assert.True(Game.Logged("More games Load Failed"));
                Assert.Empty(GameObject.Find("Content").GetComponentsInChildren<MoreGamesItem>());
            }
            finally
            {
                Scenes.MoreGamesUrl = url;
            }
        }

        [Fact]
        public void SoundButtonMutesAndUnmutes()
        {
            Game.Start("MapLevel");
            var music = SoundManager.SharedManager.GetComponent<AudioSource>();
            var sprite = Game.Find<tk2dSlicedSprite>("SoundSprite");
            // One click mutes the music source and swaps the sprite to sound-off; a second click
            // undoes both.
            Commands.Click("SoundButton");
            Assert.True(music.mute);
            Assert.Equal("sound-off", sprite.CurrentSprite.name);
            Commands.Click("SoundButton");
            Assert.False(music.mute);
            Assert.Equal("sound-on", sprite.CurrentSprite.name);
        }
    }
}
