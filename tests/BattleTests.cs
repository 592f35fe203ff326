/*
 * Plays whole battle scenes through the Game, Engine and Commands helpers and checks with xunit
 * asserts what the level shows, saves and logs: waves, walking and camera, damage and shields,
 * fire and stun effects, win, lose, revive, level-up and the in-game shop. Each test first calls
 * Game.Start with a level name, sometimes followed by saved key and value pairs, and only then
 * reads objects. Time is moved on by Commands.Wait, Engine.Frame or the WaitUntil helper, and
 * results are read back from scene objects, PlayerPrefs, HeroInformation.Hero, Time.timeScale and
 * the log. The private helpers at the end find living enemies by object name, compare the six win
 * labels and poll a condition in fixed steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AssemblyCSharp;
using Example;
using UnityEngine;
using Xunit;
using Store = com.pririrex.iab.IabPlugin;

namespace Tests
{
    /// <summary>
    /// Each test is one scenario run from start to end with asserts along the way, so the first
    /// failing assert stops the steps after it.
    /// </summary>
    public class BattleTests
    {
        // ---- Job 5, battle ----

        [Fact]
        public void Level1WavesSpawnInOrderComeToTheHeroAndDieToTapsUntilTheWinWindow()
        {
            // Level1 opens with two skeletons alive; Names sorts the names, so the order they
            // spawn in does not matter.
            Game.Start("Level1");
            // Kept as a reference and read after each wave, so the asserts expect the same
            // TempInformation object to add up the profit of both waves.
            var profit = HeroInformation.Hero.TempInformation;
            Assert.Equal(new[] { "Skeleton", "Skeleton" }, Names(Enemies()));

            FightWave();
            // After the first wave's two kills the test expects 20 money and 20 experience.
            Assert.Equal(20, profit.LevelMoneyProfit);
            Assert.Equal(20, profit.LevelExperienceProfit);
            // 1.7 seconds is long enough for the next wave, an orc and two skeletons, while the
            // win window must not be up yet.
            Commands.Wait(1.7f);
            Assert.Equal(new[] { "Orc", "Skeleton", "Skeleton" }, Names(Enemies()));
            Assert.False(Game.Shows("WinTitle", "Victory!"));

            FightWave();
            // The totals rise from 20 to 50, so the second wave is expected to add 30 of each.
            Assert.Equal(50, profit.LevelMoneyProfit);
            Assert.Equal(50, profit.LevelExperienceProfit);
            // The expected 5 equals the 2 + 3 enemies of both waves.
            Assert.Equal(5, SocialAchievement.Achievements.First(a => a.Id == "ACHIEVEMENT_ID_1").CurrentValue);
            Commands.Wait(1.7f);
            // There is no third wave, so after the wait no enemy is alive and the win window
            // shows.
            Assert.Empty(Enemies());
            Assert.True(Game.Shows("WinTitle", "Victory!"));
        }

        [Fact]
        public void HeroWalksWithTheJoystickAndTheCameraFollowsAfterItsOpeningOrbit()
        {
            Game.Start("Level1");
            var camera = GameObject.Find("BattleCamera").transform;
            var hero = GameObject.Find("Hero").transform;
            // One second in, the camera is still more than 3 units off the hero along x; after 5.5
            // seconds in all it looks along forward pitched 45 degrees down.
            Commands.Wait(1);
            Assert.True(Mathf.Abs(camera.position.x - hero.position.x) > 3, "the camera orbits first");
            Commands.Wait(4.5f);
            Assert.True(Vector3.Angle(Quaternion.Euler(45, 0, 0) * Vector3.forward, camera.forward) < 1);

            // Holding the joystick at (50, 0) for one second should carry the hero 4 to 5.5 units
            // along +x, keep z at 0 and turn it to face +x, with the camera at the hero's x and 10
            // units behind in z.
            Commands.Hold("Joystick", 50, 0, 1);
            Assert.InRange(hero.position.x, 4f, 5.5f);
            Assert.Equal(0, hero.position.z, 2);
            Assert.True(Vector3.Angle(Vector3.right, hero.forward) < 1);
            Assert.Equal(hero.position.x, camera.position.x, 2);
            Assert.Equal(hero.position.z - 10, camera.position.z, 2);
            float stopped = hero.position.x;
            // The hero stays put once the joystick is let go, to three decimals.
            Commands.Wait(0.5f);
            Assert.Equal(stopped, hero.position.x, 3);
        }

        [Fact]
        public void EnemyWhoseWindUpEndsStrikesTheHeroWhoseHealthIncludesTheShieldForItsDamage()
        {
            // The pairs after the level name set ShieldId to 2 and the owned shields, which gives
            // the 152 start health of the inline comment.
            Game.Start("Level1", "ShieldId", 2, "Shields", "silver:magicsign:");
            var enemies = Enemies().Select(e => e.GetComponent<EnemyScript>()).ToList();
            // A pause of 0 makes the first enemy wind up at once, while int.MaxValue keeps the
            // second from ever striking, so only one hit lands.
            enemies[0].StartAttackPause = 0;
            enemies[1].StartAttackPause = int.MaxValue;
            var hero = GameObject.Find("Hero").GetComponent<HealthScript>();
            Assert.Equal(152, hero.StartHealth); // 100 and magicsign's 52
            WaitUntil(() => enemies[0].isStartAttack, 8);
            // Health is still whole when the wind-up starts: the damage comes later, within 2
            // seconds, as 152 - 5 = 147.
            Assert.Equal(152, hero.Health);
            WaitUntil(() => hero.Health < 152, 2);
            Assert.Equal(147, hero.Health); // the level's damage 5
        }

        [Fact]
        public void CountdownShowsMinutesAndSecondsAndAtZeroOpensTheReviveWindow()
        {
            Game.Start("Level1");
            var person = GameObject.Find("Hero").GetComponent<PersonController>();
            // The level clock starts showing 1:59.
            Assert.True(Game.Shows("Countdown", "1:59"));
            // 65.5 seconds must show as 1:05, so the fraction is dropped and seconds take two
            // digits.
            person.LevelCountDown = 65.5f;
            Engine.Frame();
            Assert.True(Game.Shows("Countdown", "1:05"));
            Assert.False(Game.Shows("ReviveTitle", "Revive the hero?"));

            // With 0.5 seconds left a 0.6-second wait runs the clock out: the revive window opens,
            // the clock stops at 0:00 and time is paused.
            person.LevelCountDown = 0.5f;
            Commands.Wait(0.6f);
            Assert.True(Game.Shows("ReviveTitle", "Revive the hero?"));
            Assert.True(Game.Shows("Countdown", "0:00"));
            Assert.Equal(0, Time.timeScale);
        }

        // ---- Job 6, combat effects ----

        [Fact]
        public void FireballHitsItsTaggedTargetAndFireWallBurnsWhatWalksIn()
        {
            Game.Start("Level1");
            var hero = GameObject.Find("Hero").GetComponent<HealthScript>();
            // The fireball prefab is built here: a rigidbody, a 0.25 sphere, and a FireballScript
            // moving along +x that hurts objects tagged Player for 15.
            var prefab = Engine.Prefab("Fireball");
            prefab.AddComponent<Rigidbody>();
            prefab.AddComponent<SphereCollider>().radius = 0.25f;
            var fireballPrefab = prefab.AddComponent<FireballScript>();
            fireballPrefab.ExplosionFX = Engine.Prefab("ExplosionFX");
            fireballPrefab.moveVector = new Vector3(10, 0, 0);
            fireballPrefab.EnemyTag = "Player";
            fireballPrefab.Damage = 15;

            // Taken from the shared cache at (-4, 1, 0), left of the hero.
            var ball = ObjectsCache.SharedObjectsCache.GetGameObject(prefab, new Vector3(-4, 1, 0), "Fireball");
            ball.GetComponent<FireballScript>().Run();
            // Two frames are run so the first move can show before the ball reaches the hero.
            Engine.Frame();
            Engine.Frame();
            Assert.True(ball.transform.position.x > -4, "the fireball flies");
            Assert.True(ball.activeSelf);
            Commands.Wait(0.5f);
            // Half a second later it has hit the hero: 133 - 15 = 118, and the ball is put away.
            Assert.Equal(118, hero.Health);
            Assert.False(ball.activeSelf);
            // The explosion is placed where the ball stopped, between x -0.8 and -0.3.
            Assert.Equal(ball.transform.position, GameObject.Find("ExplosionFX").transform.position);
            Assert.InRange(ball.transform.position.x, -0.8f, -0.3f);

            // Back from the pool; velocity starts afresh; another tag only explodes.
            var again = ObjectsCache.SharedObjectsCache.GetGameObject(prefab, new Vector3(-4, 1, 0), "Fireball");
            // The cache hands back the same object for the same prefab.
            Assert.Same(ball, again);
            again.GetComponent<FireballScript>().EnemyTag = "Enemy";
            again.GetComponent<FireballScript>().Run();
            // After Run the x velocity is exactly 20 whatever the pooled ball had before.
            Assert.Equal(20, again.rigidbody.velocity.x, 3);
            // With the tag set to Enemy the hero keeps 118, but the ball still explodes, so two
            // explosion effects are active now.
            Commands.Wait(0.5f);
            Assert.Equal(118, hero.Health);
            Assert.False(again.activeSelf);
            Assert.Equal(2, Active("ExplosionFX").Count());

            // A fire wall on an enemy's way burns it about 10 a second for 4 seconds.
            var enemy = Enemies()[0];
            // Health is set to 100 so the burn totals below are round.
            enemy.Health = 100;
            var wall = new GameObject("FireWall");
            // The wall sits 60% of the way from the origin to the enemy and one unit up; its
            // trigger box is a default unit cube, and the physics step sends OnTriggerEnter once
            // the boxes of objects with different roots first overlap.
            wall.transform.position = enemy.transform.position * 0.6f + Vector3.up;
            var box = wall.AddComponent<BoxCollider>();
            box.isTrigger = true;
            wall.AddComponent<FireWallScript>();
            // Polled every 1/60 second so the first burn tick is caught within a frame, leaving
            // 99.5 to 100 health.
            WaitUntil(() => enemy.IsBurn, 3, 1 / 60f);
            float burnStart = enemy.Health;
            Assert.InRange(burnStart, 99.5f, 100f);
            Assert.Contains(Active("BurnFX"), fx => fx.transform.parent == enemy.transform);
            Commands.Wait(2);
            // Two seconds of burn take about 20, so about 10 a second.
            Assert.InRange(enemy.Health, burnStart - 20.5f, burnStart - 19.5f);
            Commands.Wait(2.2f);
            Assert.False(enemy.IsBurn);
            // After 4.2 seconds the burn is over: 100 - 4 × 10 = 60, give or take 0.5, and no burn
            // effect is left.
            Assert.InRange(enemy.Health, 59.5f, 60.5f);
            Assert.Empty(Active("BurnFX"));

            // A hit kills a burning enemy: death puts the fire out, so the reused body does not burn.
            enemy.Burn(4, 10);
            enemy.TakeDamage(100);
            Assert.Empty(Active("BurnFX"));
            enemy.Create();
            Commands.Wait(0.5f);
            Assert.Equal(enemy.StartHealth, enemy.Health);
        }

        [Fact]
        public void StunHoldsAnEnemyAndTimeFreezeResetEnemiesAndReviveDoTheirPart()
        {
            Game.Start("Level1");
            var enemies = Enemies().Select(e => e.GetComponent<EnemyScript>()).ToList();
            // A pause of int.MaxValue keeps both enemies walking without striking during the stun
            // checks.
            enemies.ForEach(e => e.StartAttackPause = int.MaxValue);
            Commands.Wait(0.5f);
            var held = enemies[0].transform.position;
            var walking = enemies[1].transform.position;
            // The long stun holds the first enemy still for a simulated second while the second
            // keeps moving.
            enemies[0].Stun(60000);
            Commands.Wait(1);
            Assert.Equal(held, enemies[0].transform.position);
            Assert.NotEqual(walking, enemies[1].transform.position);
            var effect = GameObject.Find("StunEffect");
            // The stun effect sits 2 units above the held enemy.
            Assert.Equal(held + new Vector3(0, 2, 0), effect.transform.position);
            // A stun of 1 plus a real 20 ms sleep: the test expects this short stun to be over by
            // wall time before the next simulated wait, so the enemy moves again.
            enemies[0].Stun(1);
            Thread.Sleep(20);
            Commands.Wait(0.5f);
            Assert.NotEqual(held, enemies[0].transform.position);

            var camera = GameObject.Find("BattleCamera").GetComponent<MovingCamera>();
            // TimeFreeze(0.5f) sets the time scale to 0.8 at once and keeps it there for the
            // 0.5-second wait; 0.2 seconds more gives 1.3.
            camera.TimeFreeze(0.5f);
            Assert.Equal(0.8f, Time.timeScale);
            Commands.Wait(0.5f);
            Assert.Equal(0.8f, Time.timeScale);
            Commands.Wait(0.2f);
            Assert.Equal(1.3f, Time.timeScale);
            // The second argument is the scale to use, 0.5 here, which goes back to 1.3 after half
            // a second.
            camera.TimeFreeze(0.2f, 0.5f);
            Assert.Equal(0.5f, Time.timeScale);
            Commands.Wait(0.5f);
            Assert.Equal(1.3f, Time.timeScale);

            var hero = GameObject.Find("Hero").GetComponent<HealthScript>();
            var striker = enemies[1];
            // Once the striker winds up, the hero must be in its AttackScript list; ResetEnemies
            // empties that list and ends the attack.
            WaitUntil(() => striker.isStartAttack, 6);
            var reach = striker.GetComponent<AttackScript>();
            Assert.Contains(hero, reach.Enemies);
            striker.ResetEnemies();
            Assert.Empty(reach.Enemies);
            Assert.False(striker.isStartAttack);

            // 500 is more than the hero's health, so it dies; Revive brings back 133 health and
            // clears the IsDead animator flag.
            hero.TakeDamage(500);
            Assert.True(hero.IsDie);
            hero.Revive();
            Assert.False(hero.IsDie);
            Assert.Equal(133, hero.Health);
            Assert.False(hero.GetComponent<Animator>().GetBool("IsDead"));
        }

        // ---- Job 7, win ----

        [Fact]
        public void WinCountsUpLevelBonusAndKillPaySavesReportsAndGoesToTheMap()
        {
            Game.Start("Level1");
            // The profits are set by hand instead of fighting.
            HeroInformation.Hero.TempInformation.LevelMoneyProfit = 50;
            HeroInformation.Hero.TempInformation.LevelExperienceProfit = 50;
            // Showing the win window pauses time, and the counters start at 0.
            Game.Find<SpawnerScript>("Spawner").WinWindow.Show();
            Assert.Equal(0, Time.timeScale);
            Assert.True(Game.Shows("WinMoneyTotal", "0"));
            Commands.Wait(0.5f);
            // Half a second in, the money total is partway up, between 1 and 449.
            Assert.InRange(int.Parse(Game.Text("WinMoneyTotal")), 1, 449);
            Commands.Wait(0.6f);
            // After 1.1 seconds the final values are level 300 and enemies 150 making 450 money,
            // and 100 and 50 making 150 experience.
            AssertWinTexts("300", "150", "450", "100", "50", "150");
            // Saved money is the start of 100 plus the 450 won; experience goes from 0 to 150,
            // still level 1.
            Assert.Equal(550, PlayerPrefs.GetInt("Money"));
            Assert.Equal(1, PlayerPrefs.GetInt("LocationLevel"));
            Assert.Equal(150, PlayerPrefs.GetInt("Experience"));
            Assert.Equal(1, PlayerPrefs.GetInt("Level"));
            Assert.Contains(new KeyValuePair<string, long>("LEADERBOARD_ID_MONEY", 150), GoogleGamesBinding.SubmittedScores);
            Assert.True(Game.Logged("GoogleGamesBinding.DoUnlockAchievement ACHIEVEMENT_ID_FIRST_WIN"));
            var firstWin = SocialAchievement.Achievements.First(a => a.Id == "ACHIEVEMENT_ID_FIRST_WIN");
            // The first-win achievement's saved value is its target value.
            Assert.Equal(firstWin.TargetValue, PlayerPrefs.GetInt("SocialAchievement_ACHIEVEMENT_ID_FIRST_WIN"));

            // WinNext loads the map and sets time back to 1.
            Commands.Click("WinNext");
            Assert.Equal("MapLevel", Application.loadedLevelName);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void WinLevelsUpAgainstTheNextThresholdWithSurplusAndRoundsRewardsUp()
        {
            // 100 + 150 is short of ExperienceToLevel(2) = 300: no level-up, straight to the map.
            Game.Start("Level1", "Experience", 100);
            // Only experience is set, to the 50 the inline comment counts as 150.
            HeroInformation.Hero.TempInformation.LevelExperienceProfit = 50;
            Game.Find<SpawnerScript>("Spawner").WinWindow.Show();
            Assert.Equal(1, HeroInformation.Hero.Level);
            Assert.Equal(250, PlayerPrefs.GetInt("Experience"));
            Commands.Click("WinNext");
            Assert.Equal("MapLevel", Application.loadedLevelName);

            // Level0 pays 3.5 and 1.25 times: 15 and 10 earned give 53 and 13; 200 + 125 + 13 = 338.
            Game.Start("Level0", "Experience", 200);
            HeroInformation.Hero.TempInformation.LevelMoneyProfit = 15;
            HeroInformation.Hero.TempInformation.LevelExperienceProfit = 10;
            Game.Find<SpawnerScript>("Spawner").WinWindow.Show();
            Commands.Wait(1.1f);
            // 350 + 53 = 403 money and 125 + 13 = 138 experience.
            AssertWinTexts("350", "53", "403", "125", "13", "138");
            // Money saved is 100 + 403; the 338 experience passes the level-2 threshold of 300,
            // leaving 38.
            Assert.Equal(503, PlayerPrefs.GetInt("Money"));
            Assert.Equal(2, PlayerPrefs.GetInt("Level"));
            Assert.Equal(38, PlayerPrefs.GetInt("Experience"));
            Assert.True(Game.Logged("DoIncrementAchievement ACHIEVEMENT_ID_LEVEL_1 1"));

            // With a level-up due, WinNext reloads Level0 to show the level-up window first, and
            // its OK goes to the map.
            Commands.Click("WinNext");
            Assert.Equal("Level0", Application.loadedLevelName);
            Assert.True(Game.Shows("NewLevel", "2"));
            Assert.False(Game.Shows("WinTitle", "Victory!"));
            Commands.Click("LevelUpOk");
            Assert.Equal("MapLevel", Application.loadedLevelName);
            Assert.Equal(1, Time.timeScale);
        }

        // ---- Job 8, lose ----

        [Fact]
        public void ReviveOfferPausesUnpaidReviveErrsGiveUpShowsResultsAndNextPaysToTheMap()
        {
            Game.Start("Level1", "Experience", 100);
            HeroInformation.Hero.TempInformation.LevelMoneyProfit = 20;
            HeroInformation.Hero.TempInformation.LevelExperienceProfit = 20;
            var hero = GameObject.Find("Hero").GetComponent<HealthScript>();
            // Damage of 500 kills the hero, which opens the revive window and pauses time, so the
            // enemy stays in place through a one-second wait.
            hero.TakeDamage(500);
            Assert.True(Game.Shows("ReviveTitle", "Revive the hero?"));
            Assert.Equal(0, Time.timeScale);
            var enemy = Enemies()[0].transform;
            var before = enemy.position;
            Commands.Wait(1);
            Assert.Equal(before, enemy.position);

            // No purchase has been paid, so Revive shows the decline, the hero stays dead and the
            // window stays open.
            Commands.Click("Revive");
            Assert.True(Game.Shows("StatusBar", "Payment declined"));
            Assert.True(hero.IsDie);
            Assert.True(Game.Shows("ReviveTitle", "Revive the hero?"));

            // Giving up swaps in the lose window, whose money counter starts near 0 and reaches 60
            // after 1.1 seconds, with 20 experience.
            Commands.Click("GiveUp");
            Assert.False(Game.Shows("ReviveTitle", "Revive the hero?"));
            Assert.True(Game.Shows("LoseTitle", "Defeat"));
            Assert.InRange(int.Parse(Game.Text("LoseMoney")), 0, 5);
            Commands.Wait(1.1f);
            Assert.True(Game.Shows("LoseMoney", "60"));
            Assert.True(Game.Shows("LoseExperience", "20"));
            Assert.Equal(0, Time.timeScale);

            // LoseNext goes to the map and adds the results: 100 + 60 = 160 money and 100 + 20 =
            // 120 experience, with the lose flag set.
            Commands.Click("LoseNext");
            Assert.Equal("MapLevel", Application.loadedLevelName);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(160, HeroInformation.Hero.Money);
            Assert.Equal(1, HeroInformation.Hero.Level);
            Assert.Equal(120, HeroInformation.Hero.Experience);
            Assert.Equal(160, PlayerPrefs.GetInt("Money"));
            Assert.True(HeroInformation.Hero.TempInformation.IsLose);
        }

        [Fact]
        public void PaidReviveBringsTheHeroBackWithFreshTimeAndConsumesTheItem()
        {
            Game.Start("Level1");
            var hero = GameObject.Find("Hero").GetComponent<HealthScript>();
            var person = hero.GetComponent<PersonController>();
            // 30 seconds left, so the refill to 120 after the revive can be told apart.
            person.LevelCountDown = 30;
            hero.TakeDamage(500);
            // The first Revive is declined, so it is tried again after PayNextPurchase lets the
            // next purchase through.
            Commands.Click("Revive"); // declined: Revive may be tried again
            Assert.True(hero.IsDie);
            Store.PayNextPurchase("token");
            Commands.Click("Revive");
            Assert.False(hero.IsDie);
            Assert.Equal(133, hero.Health); // 100 and the silver shield's 33
            var bar = Engine.SceneObjects().Select(g => g.GetComponent<HealthBarScript>()).First(b => b != null && b.target == hero.transform);
            // The health bar's z scale is 133 / 100 = 1.33.
            Assert.Equal(1.33f, bar.transform.localScale.z, 3);
            // The clock is back at about 120 seconds, time runs at 1, and the revive product is
            // consumed once.
            Assert.InRange(person.LevelCountDown, 119.9f, 120f);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(new[] { "com.pririrex.warrior.revive" }, Store.Consumed);
            Assert.False(Game.Shows("ReviveTitle", "Revive the hero?"));
            Commands.Hold("Joystick", 50, 0, 0.5f);
            Assert.True(hero.transform.position.x > 1, "the revived hero walks");
        }

        [Fact]
        public void LoseNextLevelsUpAgainstTheNextThresholdWithSurplusAndSavesIt()
        {
            // 280 + 30 = 310 passes the 300 threshold: level 2 with 10 experience left over, and
            // 100 + 60 = 160 money.
            Game.Start("Level1", "Experience", 280, "Level", 1);
            HeroInformation.Hero.TempInformation.LevelMoneyProfit = 20;
            HeroInformation.Hero.TempInformation.LevelExperienceProfit = 30;
            // Shows the revive window by hand, without the hero dying.
            Game.Find<SpawnerScript>("Spawner").ReviveWindow.Show();
            Commands.Click("GiveUp");
            Commands.Click("LoseNext");
            Assert.Equal(2, HeroInformation.Hero.Level);
            Assert.Equal(10, HeroInformation.Hero.Experience);
            // A level-up makes LoseNext reload Level1 to show the level-up window before the map.
            Assert.Equal("Level1", Application.loadedLevelName);
            Assert.True(Game.Shows("NewLevel", "2"));
            Commands.Click("LevelUpOk");
            Assert.Equal("MapLevel", Application.loadedLevelName);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(2, PlayerPrefs.GetInt("Level"));
            Assert.Equal(10, PlayerPrefs.GetInt("Experience"));
            Assert.Equal(160, PlayerPrefs.GetInt("Money"));
        }

        // ---- Job 9, level-up window ----

        [Fact]
        public void LevelUpWindowShowsTheLevelAndTheUnlockMessage()
        {
            Game.Start("Level1", "Level", 5);
            var window = Game.Find<LevelUpDialogWindow>("LevelUpWindow");
            // The level-up window is hidden until Show is called.
            Assert.False(Game.Shows("LevelUpTitle", "Level up!"));
            window.Show();
            Assert.True(Game.Shows("NewLevel", "5"));
            Assert.True(Game.Shows("LevelUpMessage", "New location is open!"));
            HeroInformation.Hero.Level = 6;
            // Show(0) is expected to act like Show: it shows the new level and its message.
            window.Show(0);
            Assert.True(Game.Shows("NewLevel", "6"));
            Assert.True(Game.Shows("LevelUpMessage", "New weapon is available in the shop!"));
            HeroInformation.Hero.Level = 8;
            window.Show();
            Assert.True(Game.Shows("LevelUpMessage", "New shield is available in the shop!"));
        }

        // ---- Job 10, in-game shop ----

        [Fact]
        public void InGameShopOpensWithAnInitializedStorePausesAndBuysThroughTheStore()
        {
            Game.Start("Level1");
            // Prices are not shown until the shop opens; opening it pauses time.
            Assert.False(Game.Shows("coins0Price", "$0.99"));
            Commands.Click("InGameShopButton");
            Assert.Equal(0, Time.timeScale);
            Assert.True(Game.Shows("coins0Price", "$0.99"));
            Assert.True(Game.Shows("coins0Title", "3000 Coins "));
            Assert.True(Game.Shows("gems1Price", "$2.99"));
            Assert.True(Game.Shows("gems1Title", "330 Gems "));
            // Buying logs the product request; the store declines it, so money stays at 100, and
            // closing the shop resumes time.
            Commands.Click("Buycoins0");
            Assert.True(Game.Logged("IabPlugin.requestPurchase: com.pririrex.warrior.coins0"));
            Assert.True(Game.Shows("StatusBar", "Payment declined"));
            Assert.Equal(100, HeroInformation.Hero.Money);
            Commands.Click("InGameShopClose");
            Assert.Equal(1, Time.timeScale);

            // Without Game.Start the shop object is in the scene but inactive, so GameObject.Find
            // does not return it.
            Game.Fresh();
            Engine.LoadScene("Level1");
            Engine.Frame();
            Assert.Null(GameObject.Find("InGameShop"));
            Assert.Contains(Engine.SceneObjects(), g => g.name == "InGameShop" && !g.activeSelf);
        }

        // ---- helpers ----

        private static List<HealthScript> Enemies()
        {
            // A snapshot of living enemies: active Skeleton and Orc objects whose HealthScript is
            // not dead.
            return Active("Skeleton").Concat(Active("Orc"))
                .Select(g => g.GetComponent<HealthScript>()).Where(h => !h.IsDie).ToList();
        }

        private static IEnumerable<GameObject> Active(string name)
        {
            // activeInHierarchy leaves out objects put back in the pool and children of inactive
            // parents.
            return Engine.SceneObjects().Where(g => g.name == name && g.activeInHierarchy);
        }

        private static string[] Names(IEnumerable<HealthScript> enemies)
        {
            // Sorted so the comparison does not depend on spawn order.
            return enemies.Select(e => e.name).OrderBy(n => n).ToArray();
        }

        private static void AssertWinTexts(params string[] values)
        {
            // The values follow this order: money for level, enemies and total, then the same for
            // experience; a failure message shows the label's actual text.
            string[] names = { "WinMoneyLevel", "WinMoneyEnemies", "WinMoneyTotal", "WinExperienceLevel", "WinExperienceEnemies", "WinExperienceTotal" };
            for (int i = 0; i < names.Length; i++)
            {
                Assert.True(Game.Shows(names[i], values[i]), names[i] + " " + Game.Text(names[i]));
            }
        }

        private static void WaitUntil(Func<bool> done, float seconds, float step = 0.1f)
        {
            // The condition is checked before each wait, so a condition already true waits not at
            // all; with 8 seconds and the default 0.1 step there are about 80 waits at most.
            for (float waited = 0; waited < seconds && !done(); waited += step)
            {
                Commands.Wait(step);
            }
            // Fails if the condition still does not hold at the end.
            Assert.True(done());
        }

        /// <summary>Lets the wave come within the hero's reach, then taps it down.</summary>
        private static void FightWave()
        {
            // The wave is taken once, so enemies killed by the taps are still checked.
            var wave = Enemies();
            var reach = GameObject.Find("Hero").GetComponent<AttackScript>();
            // Waits until every enemy of the wave is aggressive and in the hero's reach, so one
            // tap hits them all.
            WaitUntil(() => wave.All(e => e.GetComponent<EnemyScript>().IsAgre && reach.Enemies.Contains(e)), 8);
            Commands.Tap("AttackButton");
            // One tap is expected to leave each at 40 minus the hero's damage, and the second to
            // kill them.
            Assert.All(wave, e => Assert.Equal(40 - HeroInformation.Hero.Damage, e.Health));
            Commands.Tap("AttackButton");
            Assert.All(wave, e => Assert.True(e.IsDie));
        }
    }
}
