/*
 * Sets up the map screen once in Start, driven by the level of HeroInformation.Hero. The level
 * thresholds 5, 15 and 30 hide the MinLevel markers and decide which level buttons are switched
 * on: either a fixed pair or two distinct random picks from a pool that grows with level. The shop
 * button and every level button open the same ShopWeaponDialogWindow, each passing its own index.
 * Start also wires the leaderboard, achievement and free-gems buttons, starts the intro music,
 * clears the per-level profit counters, requests a full-screen ad after a lost battle and saves
 * achievement progress.
 */
using System;
using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// Map level controller.
/// </summary>
public class MapLevelController : MonoBehaviour {

    /// <summary>
    /// The window.
    /// </summary>
    public ShopWeaponDialogWindow window;

    /// <summary>
    /// The show shop button.
    /// </summary>
    public tk2dUIItem ShowShopButton;

    /// <summary>
    /// The level0 button.
    /// </summary>
    public tk2dUIItem Level0Button;

    /// <summary>
    /// The level1 button.
    /// </summary>
    public tk2dUIItem Level1Button;

    /// <summary>
    /// The level2 button.
    /// </summary>
    public tk2dUIItem Level2Button;

    /// <summary>
    /// The level3 button.
    /// </summary>
    public tk2dUIItem Level3Button;

    /// <summary>
    /// The level4 button.
    /// </summary>
    public tk2dUIItem Level4Button;

    /// <summary>
    /// The free gems button.
    /// </summary>
    public tk2dUIItem FreeGemsButton;

    /// <summary>
    /// The free gems1 button.
    /// </summary>
    public tk2dUIItem FreeGemsButton1;

    /// <summary>
    /// The rating button.
    /// </summary>
    public tk2dUIItem RatingButton;

    /// <summary>
    /// The achievment button.
    /// </summary>
    public tk2dUIItem AchievmentButton;

    /// <summary>
    /// The min level0.
    /// </summary>
    public GameObject MinLevel0;
    /// <summary>
    /// The min level1.
    /// </summary>
    public GameObject MinLevel1;
    /// <summary>
    /// The min level2.
    /// </summary>
    public GameObject MinLevel2;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // The call gets an empty callback, so nothing in Start is tied to its outcome.
        SocialHelper.CheckAction(false, () => {

        });

        // Each marker hides once the hero reaches its threshold; at level 20, for example,
        // MinLevel0 and MinLevel1 hide and MinLevel2 stays.
        if (HeroInformation.Hero.Level >= 5) {
            MinLevel0.SetActive(false);
        }
        if (HeroInformation.Hero.Level >= 15) {
            MinLevel1.SetActive(false);
        }
        if (HeroInformation.Hero.Level >= 30) {
            MinLevel2.SetActive(false);
        }

        // The shop button passes -1, and the level buttons pass 0 to 4, so the window can tell the
        // two kinds of opening apart by the index.
        ShowShopButton.OnClick += () => {
            window.Show(-1);
        };

        Level0Button.OnClick += () => {
            window.Show(0);
        };

        Level1Button.OnClick += () => {
            window.Show(1);
        };

        Level2Button.OnClick += () => {
            window.Show(2);
        };

        Level3Button.OnClick += () => {
            window.Show(3);
        };

        Level4Button.OnClick += () => {
            window.Show(4);
        };

        // Below level 5 there is no random pick, and Level1Button and Level3Button are always the
        // pair switched on.
        if (HeroInformation.Hero.Level < 5) {
            Level1Button.gameObject.SetActive(true);
            Level3Button.gameObject.SetActive(true);
        }

		// From level 5 to 14, two buttons come from a pool of three, because the int overload of
		// Random.Range excludes its upper bound and gives 0, 1 or 2.
		if (HeroInformation.Hero.Level < 15 && HeroInformation.Hero.Level >= 5) {
			int lastIndex = -1;
			for (int i = 0; i < 2; i++) {
				int id;
				// Re-rolling while id equals the previous pick makes the two picks distinct, and
				// lastIndex starts at -1 so the first roll is always accepted.
				do {
					id = UnityEngine.Random.Range (0, 3);
				} while(id == lastIndex);
				switch (id) {
				case 0:
					Level0Button.gameObject.SetActive (true);
					break;
				case 1:
					Level1Button.gameObject.SetActive (true);
					break;

				// Id 2 maps to Level3Button, and Level2Button only enters the pool from level 15
				// as id 3.
				case 2:
					Level3Button.gameObject.SetActive (true);
					break;

				}
                
				lastIndex = id;
			}
		}

		// For example, at level 20 the ids come from 0 to 3; if the first roll is 2
		// (Level3Button), the second re-rolls until it gets 0, 1 or 3, and a 3 switches on
		// Level2Button.
		if (HeroInformation.Hero.Level < 30 && HeroInformation.Hero.Level >= 15) {
			int lastIndex = -1;
			for (int i = 0; i < 2; i++) {
				int id;
				do {
					id = UnityEngine.Random.Range (0, 4);
				} while(id == lastIndex);
				switch (id) {
				case 0:
					Level0Button.gameObject.SetActive (true);
					break;
				case 1:
					Level1Button.gameObject.SetActive (true);
					break;

				case 2:
					Level3Button.gameObject.SetActive (true);
					break;

				case 3:
					Level2Button.gameObject.SetActive (true);
					break;

				}
				lastIndex = id;
			}
		}

        // From level 30 the pool adds id 4, the only path that switches on Level4Button.
        if (HeroInformation.Hero.Level >= 30) {
			int lastIndex = -1;
			for(int i = 0; i < 2; i++){
				int id;
				do{
					id = UnityEngine.Random.Range(0,5);
				}while(id == lastIndex);
				switch (id){
				 case 0:
				    Level0Button.gameObject.SetActive(true);
				break;
				    case 1:
					Level1Button.gameObject.SetActive(true);
				break;

				    case 2:
					Level3Button.gameObject.SetActive(true);
				break;
				    case 3:
					Level2Button.gameObject.SetActive(true);
				break;
                    case 4:
                    Level4Button.gameObject.SetActive(true);
                break;

				}
				lastIndex = id;
			}
		}

        RatingButton.OnClick += () => {
            SocialHelper.ShowLeaderboardUI(true);
        };

        AchievmentButton.OnClick += () => {
            SocialHelper.ShowAchievementUI(true);
        };

        FreeGemsButton.OnClick += () => {
            TapjoyPlugin.ShowOffers();
        };

        FreeGemsButton1.OnClick += () => {
            TapjoyPlugin.ShowOffers();
        };

        SoundManager.SharedManager.BackgroundVolume = 0.2f;
        SoundManager.SharedManager.PlayBackground("intro");


        // The per-level experience and money profit counters are zeroed every time the map starts.
        HeroInformation.Hero.TempInformation.LevelExperienceProfit = 0;
        HeroInformation.Hero.TempInformation.LevelMoneyProfit = 0;

        if (HeroInformation.Hero.TempInformation.IsLose)
        {
            // The handler removes itself, so the ad shows once for each lost battle.
            Action showAd = null;
            showAd = delegate
            {
                TapjoyPlugin.getFullScreenAdSucceeded -= showAd;
                Debug.Log("Fulscreen ad get");
                TapjoyPlugin.ShowFullScreenAd ();
                HeroInformation.Hero.TempInformation.IsLose = false;
            };
            TapjoyPlugin.getFullScreenAdSucceeded += showAd;
            // The ad is only requested here and shown from the success handler, so IsLose stays
            // set if that handler never runs, and the next Start requests the ad again.
            TapjoyPlugin.GetFullScreenAd ();
        }

        // Progress is saved for each achievement in SocialAchievement.Achievements whenever the
        // map starts.
        foreach (SocialAchievement achievement in SocialAchievement.Achievements)
        {
            achievement.SaveProgress();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
