/*
 * Wraps sign-in, leaderboards and achievements of the GoogleGamesBinding service behind a gate
 * that decides whether to sign in first. CheckAction is that gate: when signed in it runs the
 * action directly. When signed out, it either starts a sign-in or drops the action. A failed
 * sign-in is remembered in PlayerPrefs, so later unforced calls stop prompting. After a successful
 * sign-in, the locally held achievement progress is pushed to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
    public static class SocialHelper
    {
        public static bool IsInitialized {
            // Read live from the binding on every access, not cached.
            get { return GoogleGamesBinding.GetIsSignedIn (); }
        }

        public static bool IsUserRejected {
            get {
                var result = Convert.ToBoolean (PlayerPrefs.GetInt ("SocialHelper_Rejected", 0));

                Debug.Log ("Rejected: " + result);
                return result;
            }
            set {
                PlayerPrefs.SetInt ("SocialHelper_Rejected", Convert.ToInt32 (value));
            }
        }

        public static void ShowLeaderboardUI (bool forcedAuth)
        {
            CheckAction (forcedAuth,
				() => GoogleGamesBinding.DoShowAllLeaderboards (),
				() => GoogleGamesBinding.DoShowAllLeaderboards ());
        }

        public static void ShowAchievementUI (bool forcedAuth)
        {
            CheckAction (forcedAuth,
				() => GoogleGamesBinding.DoShowAllAchievements (),
				() => GoogleGamesBinding.DoShowAllAchievements ());
        }

        public static void CheckAction (bool forcedAuth, Action onOk)
        {
            CheckAction (forcedAuth, onOk, onOk);
        }

        public static void CheckAction (bool forcedAuth, Action onOk, Action onAuth)
        {
            // Sign-in starts when forced, or when the player has not refused before. Example:
            // forcedAuth false, signed out, refused earlier: neither branch matches and the action
            // is silently dropped. forcedAuth true ignores the refused flag.
            if ((forcedAuth && !IsInitialized) || (!IsInitialized && !IsUserRejected))
            {
                // Either outcome removes both of this attempt's handlers, so each runs once.
                Action succeeded = null, failed = null;
                succeeded = () =>
				{
					GoogleGamesManager.OnSignInSucceeded -= succeeded;
					GoogleGamesManager.OnSignInFailed -= failed;
					onAuth ();
					// A success clears an earlier refusal, so later unforced calls will prompt
					// again if the session is lost.
					IsUserRejected = false;

					// Stored progress is then reconciled, since changes made while signed out
					// never reached the server.
					UnlockAchievement ();
				};

                failed = () =>
				{
					GoogleGamesManager.OnSignInSucceeded -= succeeded;
					GoogleGamesManager.OnSignInFailed -= failed;
					IsUserRejected = true;
				};
                GoogleGamesManager.OnSignInSucceeded += succeeded;
                GoogleGamesManager.OnSignInFailed += failed;

                GoogleGamesBinding.DoSignIn ();
            }
            else if (IsInitialized)
            {
                onOk ();
            }
        }

        /// <summary>
        /// Requests the server's achievement list once; the handler unsubscribes itself on arrival.
        /// Local entries whose Id the server does not know are skipped.
        /// </summary>
        private static void UnlockAchievement ()
        {
            Action<bool, List<GoogleAchievement>> loaded = null;
            loaded =
				(success, serverAchievements) =>
				{
					GoogleGamesManager.OnAchievementsLoaded -= loaded;
					foreach (var achievement in SocialAchievement.Achievements) {
						GoogleAchievement info =
							serverAchievements.FirstOrDefault (a => a.GetAchievementId () == achievement.Id);

						if (info == null)
							continue;

						// Standard achievements are unlocked once local progress has reached the
						// target and the server still shows them locked.
						if (achievement.CurrentValue >= achievement.TargetValue &&
							info.IsStandardAchievement () && !info.IsUnlocked ()) {

							GoogleGamesBinding.DoUnlockAchievement (info.GetAchievementId ());
						}
						// Sends the difference. Example: local 7, server 4 steps → increment by 3.
						// Nothing is sent when the server is equal or ahead.
						if (achievement.CurrentValue > info.GetCurrentSteps ()) {
							GoogleGamesBinding.DoIncrementAchievement (info.GetAchievementId (), 
								achievement.CurrentValue - (int)info.GetCurrentSteps ());
						}
					}
				};
            GoogleGamesManager.OnAchievementsLoaded += loaded;

            GoogleGamesBinding.DoLoadAchievements ();
        }

        public static void ReportScore (string leaderboard, long score, bool forcedAuth)
        {
            CheckAction (forcedAuth,
				() => GoogleGamesBinding.DoSubmitScore (leaderboard, score));         
        }

        public static void IncrementAchievementProgress (string achievement, int progress, bool forcedAuth = false)
        {
            // An unknown Id gives null here, and the next line then throws NullReferenceException.
            var current = SocialAchievement.Achievements.FirstOrDefault (a => a.Id == achievement);
            if (current.CurrentValue >= current.TargetValue)
                return;
			
            // Local progress grows even if CheckAction drops the server call. It can pass the
            // target: 8 of 10 plus 5 gives 13.
            current.CurrentValue += progress;

            CheckAction (forcedAuth,
				() => GoogleGamesBinding.DoIncrementAchievement (achievement, progress));
        }

        public static void UnlockAchievement (string achievement, bool forcedAuth)
        {
            var current = SocialAchievement.Achievements.FirstOrDefault (a => a.Id == achievement);
            if (current.CurrentValue >= current.TargetValue)
                return;
			
            // Setting progress to the target makes later calls for this Id return early.
            current.CurrentValue = current.TargetValue;

            CheckAction (forcedAuth,
				() => GoogleGamesBinding.DoUnlockAchievement (achievement));
        }
    }
}
