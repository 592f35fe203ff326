/*
 * Exercises the store, sign-in and achievements, the hero's saved progress, animation event
 * conditions, the joystick, menu buttons and the object pool, mostly by calling their members
 * directly and checking the calls recorded by IabPlugin and GoogleGamesBinding. Finger and Push
 * feed the engine one touch per frame in the order Began, Moved, Ended, which a joystick needs to
 * see both a push and its release. Tests that need no scene use Game.Fresh, which reloads the hero
 * and the achievements from the given prefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AssemblyCSharp;
using com.pririrex.iab;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SystemsTests
    {
        /// <summary>One frame with a finger at the point.</summary>
        private static void Finger(Vector2 point, TouchPhase phase)
        {
            // Each call replaces the touches with this single touch of finger 1 and runs one
            // frame, so a push spans three frames.
            Engine.SetTouches(new Touch { fingerId = 1, position = point, phase = phase, tapCount = 1 });
            Engine.Frame();
        }

        /// <summary>A finger touches the point, is pushed by dx and lifts; returns position.x while pushed.</summary>
        private static float Push(Joystick stick, Vector2 centre, float dx)
        {
            Finger(centre, TouchPhase.Began);
            Finger(centre + new Vector2(dx, 0), TouchPhase.Moved);
            // Read between Moved and Ended, because the stick is expected back at 0 once the
            // finger lifts.
            float x = stick.position.x;
            Finger(centre + new Vector2(dx, 0), TouchPhase.Ended);
            return x;
        }

        [Fact]
        public void StoreListsProductsAndPaidPurchasesCreditTheirCurrencyAndAreConsumed()
        {
            Game.Start("MapLevel", "Money", 100, "Gems", 5);
            var store = IAPManager.PurchaseManager;
            // The store is ready by the end of Game.Start, so its 16 products are listed without
            // waiting.
            Assert.True(store.IsInitialized);
            Assert.Equal(16, store.Items.Length);
            var coins = store.Items.Single(i => i.Id == "com.pririrex.warrior.coins0");
            Assert.Equal("$0.99", coins.Price);
            Assert.Equal("3000 Coins", coins.Title.TrimEnd());
            Assert.Equal("Gives the player 3000 coins", coins.Description);

            Commands.Click("ShopButton");
            Commands.Wait(1);
            Commands.Click("Treasures");
            Commands.Click("coins0");
            Assert.Equal("$0.99", Game.Text("TreasuresNextPrice"));
            // PayNextPurchase pays only the one purchase that follows: coins0 adds 3000 to the 100
            // coins, giving 3100, and is then consumed.
            IabPlugin.PayNextPurchase("token1");
            Commands.Click("TreasuresBuy");
            Commands.Wait(0.1f);
            Assert.Equal(3100, HeroInformation.Hero.Money);
            Assert.Equal(new[] { "com.pririrex.warrior.coins0" }, IabPlugin.Consumed);

            IabPlugin.PayNextPurchase("token2");
            // Buy is called directly, without the shop; gems00 adds 100 to the 5 gems.
            store.Buy("com.pririrex.warrior.gems00");
            Commands.Wait(0.1f);
            Assert.Equal(105, HeroInformation.Hero.Gems);
            Assert.Equal("com.pririrex.warrior.gems00", IabPlugin.Consumed.Last());

            // No payment is set up this time, so the purchase is declined: the status bar says so,
            // money stays at 3100 and nothing more is consumed.
            Commands.Click("TreasuresBuy");
            Commands.Wait(0.1f);
            Assert.Equal("Payment declined", Game.Text("StatusBar"));
            Assert.Equal(3100, HeroInformation.Hero.Money);
            Assert.Equal(2, IabPlugin.Consumed.Count);
        }

        [Fact]
        public void IosPurchaseParsesTheStoreMessagesAndTestPurchaseListsItsItem()
        {
            Game.Fresh();
            var manager = new AppPurchaseManager();
            var ios = new iOSAppPurchase(manager);
            ItemInformation[] listed = null;
            var bought = new List<PurchaseInformation>();
            var errors = new List<string>();
            ios.OnInitializationComplete += items => listed = items;
            ios.OnItemPurchased += bought.Add;
            ios.OnItemPurchasingError += errors.Add;

            // Items are separated by "##", each written as id:price:title:description; the
            // trailing "##" adds no item.
            manager.InitializationComplete("coins0:$0.99:3000 Coins:Gives coins##gems00:$1.99:100 Gems:Gives gems##");
            Assert.True(ios.IsInitialized);
            Assert.Same(ios.Items, listed);
            Assert.Equal(new[] { "coins0", "gems00" }, listed.Select(i => i.Id));
            Assert.Equal(new[] { "$1.99", "100 Gems", "Gives gems" }, new[] { listed[1].Price, listed[1].Title, listed[1].Description });

            // Three message forms: "Error:" plus a reason goes to the error event, "id:token" is a
            // purchase with that key, and a bare id is a purchase with an empty key.
            manager.PurchaseComplete("Error:Payment declined");
            manager.PurchaseComplete("coins0:token");
            manager.PurchaseComplete("gems00");
            Assert.Equal(new[] { "Payment declined" }, errors);
            Assert.Equal(new[] { "coins0/token", "gems00/" }, bought.Select(b => b.ItemId + "/" + b.PurchaseKey));

            var test = new TestAppPurchase();
            ItemInformation[] testItems = null;
            test.OnInitializationComplete += items => testItems = items;
            // With no ids given, the test store still reports the single coins0 item.
            test.Initialize(new string[0]);
            Assert.True(test.IsInitialized);
            Assert.Equal("com.pririrex.warrior.coins0", testItems.Single().Id);
        }

        [Fact]
        public void JoystickReportsThePushWithinItsDeadZoneAndCountsTaps()
        {
            Game.Start("Level1");
            var stick = Game.Find<Joystick>("Joystick");
            Rect inset = Game.Find<GUITexture>("Joystick").pixelInset;
            var centre = new Vector2(inset.x + inset.width / 2, inset.y + inset.height / 2);

            // A 50-pixel push already gives 1, so the value is capped there; -80 pixels gives -1,
            // and a 4-pixel push lies inside the default dead zone and gives 0.
            Assert.Equal(1f, Push(stick, centre, 50), 3);
            Assert.Equal(0f, stick.position.x);
            Assert.Equal(-1f, Push(stick, centre, -80), 3);
            Assert.Equal(0f, Push(stick, centre, 4));
            stick.normalize = true;
            stick.deadZone = new Vector2(0.2f, 0.2f);
            // 0.5 is what rescaling 30 of 50 pixels, 0.6, past the 0.2 dead zone gives: (0.6 −
            // 0.2) / 0.8.
            Assert.Equal(0.5f, Push(stick, centre, 30), 3);

            Commands.Wait(0.5f);
            Commands.Tap("Joystick");
            Commands.Tap("Joystick");
            Commands.Tap("Joystick");
            Assert.Equal(3, stick.tapCount);
        }

        [Fact]
        public void AttackButtonOnANarrowerScreenPressesWhileHeldAndClicksOnlyOnAReleaseWithoutDrift()
        {
            Game.Start("Level1");
            // The UI camera fits the 1280 x 720 layout to the width of a screen narrower than 16:9.
            Screen.SetResolution(800, 480, false);
            // The scene is reloaded after the resize so that the UI camera is set up for 800 x
            // 480.
            Engine.LoadScene("Level1");
            Engine.Frame();
            var button = Game.Find<MenuButton>("AttackButton");
            int presses = 0, clicks = 0;
            button.OnPress += (s, e) => presses++;
            button.OnClick += (s, e) => clicks++;

            // A 0.2-second hold without drift presses on the held frames, at least 10 times, and
            // clicks once on release.
            Commands.Hold("AttackButton", 0, 0, 0.2f);
            Assert.True(presses >= 10, "presses: " + presses);
            Assert.Equal(1, clicks);

            // A 30-pixel drift cancels the click, both on an instant release and after a
            // 0.2-second hold.
            Commands.Hold("AttackButton", 30, 0, 0);
            Assert.Equal(1, clicks);
            Commands.Hold("AttackButton", 30, 0, 0.2f);
            Assert.Equal(1, clicks);

            // A button without a sprite presses and clicks as well.
            var plain = new GameObject("PlainButton");
            plain.transform.parent = button.transform.parent;
            plain.AddComponent<BoxCollider>().size = new Vector3(120, 120, 10);
            var plainButton = plain.AddComponent<MenuButton>();
            // The new button shares the attack button's camera and parent so it lies in the same
            // UI space; its 120 x 120 collider is what the tap hits.
            plainButton.cam = button.cam;
            plainButton.OnClick += (s, e) => clicks++;
            Commands.Tap("PlainButton");
            Assert.Equal(2, clicks);
        }

        [Fact]
        public void AchievementsLoadSavedProgressAddStepsAndSkipFinishedOnes()
        {
            // Progress is saved under "SocialAchievement_" plus the id; Fresh loads it, so kills
            // starts at 4 of 10 and FIRST_WIN at 1.
            Game.Fresh("SocialAchievement_ACHIEVEMENT_ID_1", 4, "SocialAchievement_ACHIEVEMENT_ID_FIRST_WIN", 1);
            var all = SocialAchievement.Achievements;
            Assert.Equal(9, all.Count);
            var kills = all.Single(a => a.Id == "ACHIEVEMENT_ID_1");
            var firstWin = all.Single(a => a.Id == "ACHIEVEMENT_ID_FIRST_WIN");
            Assert.Equal(new[] { 10, 4 }, new[] { kills.TargetValue, kills.CurrentValue });

            // The first report signs in and then submits the score of 120.
            SocialHelper.ReportScore("LEADERBOARD_ID_MONEY", 120, false);
            Assert.True(SocialHelper.IsInitialized);
            Assert.Equal(120L, GoogleGamesBinding.SubmittedScores.Single(s => s.Key == "LEADERBOARD_ID_MONEY").Value);

            // Two steps raise kills locally from 4 to 6 and send the same 2 to the service.
            SocialHelper.IncrementAchievementProgress("ACHIEVEMENT_ID_1", 2);
            Assert.Equal(6, kills.CurrentValue);
            Assert.Equal(new[] { "ACHIEVEMENT_ID_1:2" }, GoogleGamesBinding.Increments.Select(i => i.Key + ":" + i.Value));

            // FIRST_WIN counts as finished at its saved 1, so neither the increment nor the unlock
            // reaches the service: one increment is recorded and no unlock is logged.
            SocialHelper.IncrementAchievementProgress("ACHIEVEMENT_ID_FIRST_WIN", 1);
            SocialHelper.UnlockAchievement("ACHIEVEMENT_ID_FIRST_WIN", false);
            Assert.Equal(1, firstWin.CurrentValue);
            Assert.Single(GoogleGamesBinding.Increments);
            Assert.DoesNotContain("GoogleGamesBinding.DoUnlockAchievement ACHIEVEMENT_ID_FIRST_WIN", Engine.Log);

            foreach (var achievement in all)
            {
                // Saving writes each value back under the same key, and loading again reads 6.
                achievement.SaveProgress();
            }
            Assert.Equal(6, PlayerPrefs.GetInt("SocialAchievement_ACHIEVEMENT_ID_1"));
            Assert.Equal(6, SocialAchievementLoader.LoadAchievements().Single(a => a.Id == "ACHIEVEMENT_ID_1").CurrentValue);
        }

        [Fact]
        public void DeclinedSignInIsRememberedAndOnlyForcedActionsAskAgain()
        {
            Game.Fresh();
            // DeclineSignIn makes the next sign-in refuse, and the refusal is kept in
            // IsUserRejected.
            GoogleGamesBinding.DeclineSignIn = true;
            SocialHelper.ReportScore("LEADERBOARD_ID_MONEY", 10, false);
            Assert.True(SocialHelper.IsUserRejected);

            GoogleGamesBinding.DeclineSignIn = false;
            // After the refusal, unforced actions do not ask again even though the service would
            // now accept, so nothing is initialized and no leaderboard is shown.
            SocialHelper.IncrementAchievementProgress("ACHIEVEMENT_ID_1", 1);
            SocialHelper.ShowLeaderboardUI(false);
            Assert.False(SocialHelper.IsInitialized);
            Assert.Equal(0, GoogleGamesBinding.LeaderboardsShown);

            // Passing true forces a new sign-in, which also clears the rejection.
            SocialHelper.ShowLeaderboardUI(true);
            Assert.True(SocialHelper.IsInitialized);
            Assert.False(SocialHelper.IsUserRejected);
            Assert.Equal(1, GoogleGamesBinding.LeaderboardsShown);
        }

        [Fact]
        public void SignInPushesLocalProgressByTheGapAndUnlocksFinishedStandardOnes()
        {
            Game.Fresh("SocialAchievement_ACHIEVEMENT_ID_1", 7, "SocialAchievement_ACHIEVEMENT_ID_FIRST_WIN", 1);
            // The service holds 5 steps of ACHIEVEMENT_ID_1; then the player is signed out.
            GoogleGamesBinding.DoSignIn();
            GoogleGamesBinding.DoIncrementAchievement("ACHIEVEMENT_ID_1", 5);
            // Signing in while DeclineSignIn is set leaves the player signed out; the increment
            // list is then cleared so only the pushes made by the next sign-in are counted.
            GoogleGamesBinding.DeclineSignIn = true;
            GoogleGamesBinding.DoSignIn();
            GoogleGamesBinding.DeclineSignIn = false;
            GoogleGamesBinding.Increments.Clear();
            // The stand-in holds no locked standard achievement, so one is added to its answer.
            var ctor = typeof(GoogleAchievement).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).Single();
            GoogleGamesManager.OnAchievementsLoaded += (ok, list) =>
                list.Add((GoogleAchievement)ctor.Invoke(new object[] { "ACHIEVEMENT_ID_FIRST_WIN", false, true, 0 }));

            // Signing in pushes the gap between the local 7 and the service's 5, which is 2 steps,
            // and unlocks FIRST_WIN, saved locally at 1.
            SocialHelper.ShowAchievementUI(false);
            Assert.Equal(1, GoogleGamesBinding.AchievementsShown);
            Assert.Contains(new KeyValuePair<string, int>("ACHIEVEMENT_ID_1", 2), GoogleGamesBinding.Increments);
            Assert.Contains("GoogleGamesBinding.DoUnlockAchievement ACHIEVEMENT_ID_FIRST_WIN", Engine.Log);

            // Signed out, the local value grows by 2; the next sign-in pushes that gap once.
            GoogleGamesBinding.DeclineSignIn = true;
            GoogleGamesBinding.DoSignIn();
            GoogleGamesBinding.DeclineSignIn = false;
            SocialAchievement.Achievements.First(a => a.Id == "ACHIEVEMENT_ID_1").CurrentValue = 9;
            GoogleGamesBinding.Increments.Clear();
            SocialHelper.ShowAchievementUI(false);
            // The service holds 7 after the first push, so the local 9 gives one more increment of
            // 2.
            Assert.Equal(new[] { "ACHIEVEMENT_ID_1:2" }, GoogleGamesBinding.Increments.Select(i => i.Key + ":" + i.Value));
        }

        [Fact]
        public void SignInAfterADeclinedOneRunsOnlyItsOwnAction()
        {
            Game.Fresh();
            GoogleGamesBinding.DeclineSignIn = true;
            SocialHelper.ReportScore("LEADERBOARD_ID_MONEY", 10, false);

            GoogleGamesBinding.DeclineSignIn = false;
            // The third argument forces the sign-in; only this increment of 3 runs, the declined
            // report is not repeated, and the report that follows is the single score submitted.
            SocialHelper.IncrementAchievementProgress("ACHIEVEMENT_ID_1", 3, true);
            SocialHelper.ReportScore("LEADERBOARD_ID_MONEY", 10, false);
            Assert.Single(GoogleGamesBinding.SubmittedScores);
            Assert.Equal(new[] { "ACHIEVEMENT_ID_1:3" }, GoogleGamesBinding.Increments.Select(i => i.Key + ":" + i.Value));
        }

        [Fact]
        public void HeroLoadsAndSavesItsProgressWithEquipmentInTheStats()
        {
            // Weapons and Shields are saved as lists ending in ":", and WeaponId 9 and ShieldId 4
            // are expected to select sword01 and goldEye.
            Game.Fresh("Level", 3, "Money", 700, "Gems", 20, "Experience", 350, "WeaponId", 9, "ShieldId", 4,
                "Health", 120, "Mana", 80, "Damage", 15, "HealthCount", 2, "ManaCount", 1, "LocationLevel", 1,
                "Weapons", "blunt01:sword01:", "Shields", "silver:goldEye:");
            var hero = HeroInformation.Hero;
            Assert.Equal(new[] { 3, 700, 20, 350, 2, 1, 1 }, new[] { hero.Level, hero.Money, hero.Gems, hero.Experience, hero.HealthCount, hero.ManaCount, hero.LocationLevel });
            Assert.Equal(new[] { "sword01", "goldEye" }, new[] { hero.Weapon.Header, hero.Shield.Header });
            // Health, Mana and Damage are the saved values plus the equipment's: sword01 and
            // goldEye add 200, 100 and 169, and axe02 and tamplier below add 99, 53 and 322.
            Assert.Equal(new[] { 120 + 200, 80 + 100, 15 + 169 }, new[] { hero.Health, hero.Mana, hero.Damage });
            Assert.Equal(new[] { "blunt01", "sword01" }, hero.Weapons);
            // ExperienceToLevel gives 0, 100, 300, 600 and 1000 for levels 0 to 4, so at level 3
            // with 350 experience the next level is 1000 − 350 = 650 away.
            Assert.Equal(new[] { 0, 100, 300, 600, 1000 }, Enumerable.Range(0, 5).Select(hero.ExperienceToLevel));
            Assert.Equal(1000 - 350, hero.ExperienceToNextLevel());

            hero.Level = 4;
            hero.Money += 50;
            hero.Weapons.Add("axe02");
            hero.Weapon = WeaponInformation.Weapons.Single(w => w.Header == "axe02");
            hero.Shields.Add("tamplier");
            hero.Shield = ShieldInformation.Shields.Single(s => s.Header == "tamplier");
            hero.TempInformation.LevelMoneyProfit = 30;
            hero.TempInformation.IsLose = true;
            hero.SaveInformation();

            // A new instance, built through the non-public constructor, reads back what
            // SaveInformation wrote to PlayerPrefs.
            var loaded = (HeroInformation)Activator.CreateInstance(typeof(HeroInformation), true);
            Assert.Equal(new[] { 4, 750, 20, 350, 2, 1, 1 }, new[] { loaded.Level, loaded.Money, loaded.Gems, loaded.Experience, loaded.HealthCount, loaded.ManaCount, loaded.LocationLevel });
            Assert.Equal(new[] { 120 + 99, 80 + 53, 15 + 322 }, new[] { loaded.Health, loaded.Mana, loaded.Damage });
            Assert.Equal(new[] { "blunt01", "sword01", "axe02" }, loaded.Weapons);
            Assert.Equal(new[] { "silver", "goldEye", "tamplier" }, loaded.Shields);
            // TempInformation is not saved: the reloaded hero starts with no profit and no loss.
            Assert.Equal(0, loaded.TempInformation.LevelMoneyProfit);
            Assert.False(loaded.TempInformation.IsLose);
        }

        [Fact]
        public void EventConditionsTestTheAnimatorsParametersAndEntriesCopyDeeply()
        {
            Game.Fresh();
            var animator = new GameObject("A").AddComponent<Animator>();
            animator.SetInteger("Combo", 2);
            animator.SetFloat("Speed", 0.5f);
            animator.SetBool("Grounded", true);
            // Builds an EventCondition from the entries and tests it against the animator, where
            // Combo is 2, Speed is 0.5 and Grounded is true.
            Func<EventConditionEntry[], bool> test = entries =>
            {
                var condition = new EventCondition();
                condition.conditions.AddRange(entries);
                return condition.Test(animator);
            };
            Func<EventConditionModes, int, EventConditionEntry> combo = (mode, value) => new EventConditionEntry
            { conditionParam = "Combo", conditionParamType = EventConditionParamTypes.Int, conditionMode = mode, intValue = value };
            Func<EventConditionModes, float, EventConditionEntry> speed = (mode, value) => new EventConditionEntry
            { conditionParam = "Speed", conditionParamType = EventConditionParamTypes.Float, conditionMode = mode, floatValue = value };
            Func<bool, EventConditionEntry> grounded = value => new EventConditionEntry
            { conditionParam = "Grounded", conditionParamType = EventConditionParamTypes.Boolean, boolValue = value };

            // Combo is 2; each mode against 1, 2 and 3.
            var expected = new Dictionary<EventConditionModes, string>
            {
                { EventConditionModes.GreaterThan, "TFF" }, { EventConditionModes.LessThan, "FFT" },
                { EventConditionModes.Equal, "FTF" }, { EventConditionModes.NotEqual, "TFT" },
                { EventConditionModes.GreaterEqualThan, "TTF" }, { EventConditionModes.LessEqualThan, "FTT" }
            };
            foreach (var mode in expected)
            {
                // Each mode is tried against 1, 2 and 3 to give a T/F string; GreaterThan gives
                // "TFF" because only 2 > 1 holds.
                var got = string.Concat(new[] { 1, 2, 3 }.Select(v => test(new[] { combo(mode.Key, v) }) ? "T" : "F"));
                Assert.True(mode.Value == got, mode.Key + ": " + got);
            }
            // Float comparisons are strict, so 0.5 is neither greater nor less than 0.5, and every
            // entry in one condition must hold.
            Assert.True(test(new[] { speed(EventConditionModes.GreaterThan, 0.4f), speed(EventConditionModes.LessThan, 0.6f) }));
            Assert.False(test(new[] { speed(EventConditionModes.GreaterThan, 0.5f) }));
            Assert.False(test(new[] { speed(EventConditionModes.LessThan, 0.5f) }));
            Assert.True(test(new[] { grounded(true) }));
            Assert.False(test(new[] { grounded(false) }));
            // One failing entry fails the whole condition, while an empty list passes.
            Assert.False(test(new[] { grounded(true), combo(EventConditionModes.Equal, 3) }));
            Assert.True(test(new EventConditionEntry[0]));
            var unnamed = combo(EventConditionModes.Equal, 9);
            unnamed.conditionParam = string.Empty;
            // An entry with an empty parameter name is skipped, so its Equal 9 on Combo does not
            // fail the condition.
            Assert.True(test(new[] { unnamed, grounded(true) }));

            var strike = new MecanimEvent { functionName = "Strike", intParam = 3, normalizedTime = 0.4f };
            strike.condition.conditions.Add(combo(EventConditionModes.Equal, 2));
            var entry = new MecanimEventDataEntry { layer = 1, stateNameHash = 77, events = new[] { strike } };
            // The copy constructor copies the events and their conditions, so the changes to the
            // copy below leave strike unchanged.
            var copy = new MecanimEventDataEntry(entry);
            Assert.Equal(new object[] { 1, 77, "Strike", 3, 0.4f, 2 }, new object[] { copy.layer, copy.stateNameHash, copy.events[0].functionName,
                copy.events[0].intParam, copy.events[0].normalizedTime, copy.events[0].condition.conditions[0].intValue });
            copy.events[0].functionName = "Block";
            copy.events[0].condition.conditions[0].intValue = 9;
            copy.events[0].condition.conditions.Add(grounded(false));
            Assert.Equal("Strike", strike.functionName);
            Assert.Equal(2, strike.condition.conditions.Single().intValue);
        }

        [Fact]
        public void PoolReusesFreeCopiesMakesMoreAndDisablesAfterADelay()
        {
            Game.Start("Level1");
            var cache = ObjectsCache.SharedObjectsCache;
            var prefab = Engine.Prefab("Spark");
            // The Glow child lets the test check that disabling and reusing a copy also switches
            // its children.
            new GameObject("Glow").transform.parent = prefab.transform;

            var first = cache.GetGameObject(prefab, "Spark");
            var second = cache.GetGameObject(prefab, "Spark");
            Assert.NotSame(first, second);
            Assert.True(first.activeSelf && second.activeSelf);
            // A disabled copy is handed out again by the next request and reactivated with its
            // child, so the cache still holds two Spark entries.
            cache.DisableObject(first);
            Assert.False(first.transform.GetChild(0).gameObject.activeSelf);
            Assert.Same(first, cache.GetGameObject(prefab, "Spark"));
            Assert.True(first.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal(2, cache.Objects.Count(o => o.Key == "Spark"));

            bool called = false;
            // With a delay, the copy stays active until the time has passed; then it and its child
            // are disabled and the callback runs.
            cache.DisableObject(first, 0.1f, () => called = true);
            Commands.Wait(0.05f);
            Assert.True(first.activeSelf);
            Assert.False(called);
            Commands.Wait(0.1f);
            Assert.False(first.activeSelf);
            Assert.False(first.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(called);

            var stranger = new GameObject("Stranger");
            // An object the cache did not make is disabled at once, even though a 5-second delay
            // is given.
            cache.DisableObject(stranger, 5f);
            Assert.False(stranger.activeSelf);
        }
    }
}
