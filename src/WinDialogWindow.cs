/*
 * Victory dialog that, when shown, works out the money and experience reward for the spawner's
 * current level, animates the figures, applies them to the hero record, raises the hero's level
 * when the experience threshold is reached, saves, and reports social progress. Start records the
 * current time scale and wires the dialog events, so the game is paused while the dialog is open
 * and resumed on close or OK. The next button loads the map scene, going through levelDialog first
 * when Show recorded a level-up.
 */
using System;

using AssemblyCSharp;

using UnityEngine;

public class WinDialogWindow : DialogWindow
{
    public tk2dTextMesh MoneyTotal;

    public tk2dTextMesh MoneyLevel;

    public tk2dTextMesh MoneyEnemy;

    public tk2dTextMesh ExperienceTotal;

    public tk2dTextMesh ExperienceLevel;

    public tk2dTextMesh ExperienceEnemy;

    public tk2dUIItem NextButton;

    public SpawnerScript spawner;

    private int moneyProfitEnemy;

    private int experienceProfitEnemy;

	private int moneyProfitLevel;

	private int experienceProfitLevel;

    private Level level;

    /// <summary>
    /// Time scale recorded in Start and restored whenever the dialog closes, confirms or leaves for
    /// the map.
    /// </summary>
    private float timeScale;

    public DialogWindow levelDialog;

    /// <summary>
    /// Set by Show when the hero gained a level; it makes the next button show levelDialog before
    /// leaving.
    /// </summary>
    private bool isLevel;

    private void Start()
    {
        if (NextButton != null)
        {
            NextButton.OnClick += () =>
                                      {
                                          if (isLevel)
                                          {
                                              // The map loads only after levelDialog is confirmed,
                                              // while this dialog closes at once.
                                              levelDialog.OnOk += () =>
                                                                      {
                                                                          Debug.Log("OnOk");
                                                                          if (SharedObjects.Objects != null)
                                                                          {
                                                                              Instantiate(SharedObjects.Objects.WaitPrefab,
                                                                                          new Vector3(0, 0, -90), new Quaternion());
                                                                          }
                                                                          Time.timeScale = timeScale;
																		  Application.LoadLevel("MapLevel");
                                                                      };
                                              levelDialog.Show(0);
                                              Close(0);
                                              return;
                                          }

                                          if (SharedObjects.Objects != null)
                                          {
                                              Instantiate(SharedObjects.Objects.WaitPrefab, new Vector3(0, 0, -90),
                                                          new Quaternion());
                                          }
                                          Time.timeScale = timeScale;
										  Application.LoadLevel("MapLevel");
                                      };
        }
        OnOpenComplete += () =>
                              {
                                  // Pauses gameplay once the opening finishes.
                                  Time.timeScale = 0;
                              };

        OnClose += () =>
                       {
                           Time.timeScale = timeScale;
                       };

        OnOk += () =>
                    {
                        Time.timeScale = timeScale;
                    };

        // Read after the handlers are attached; they use it only when they fire, so they restore
        // this value.
        timeScale = Time.timeScale;
    }

    public void Show()
    {
        level = spawner.Level;
        // Rounded up: for example, LevelMoneyProfit 37 with MoneyCoefficient 1.5 gives 55.5, which
        // is stored as 56; the experience share below follows the same rule.
        moneyProfitEnemy =
            (int)Math.Ceiling(
                     HeroInformation.Hero.TempInformation.LevelMoneyProfit *
                     level.MoneyCoefficient);
        experienceProfitEnemy =
            (int)Math.Ceiling(
                     HeroInformation.Hero.TempInformation.LevelExperienceProfit *
                     level.ExperienceCoefficient);

		// A fixed base of 100 scaled by the level coefficient, so a coefficient of 1.5 gives 150.
		moneyProfitLevel =
			(int)Math.Ceiling(
					 100*
					 level.MoneyCoefficient);
		experienceProfitLevel =
			(int)Math.Ceiling(
					 100*
					 level.ExperienceCoefficient);
        // The counters animate toward the final values, and each total is the sum of its level and
        // enemy parts.
        MoneyTotal.GetComponent<RunningNumbersScript>().Start(moneyProfitLevel + moneyProfitEnemy);
        MoneyLevel.GetComponent<RunningNumbersScript>().Start(moneyProfitLevel);
        MoneyEnemy.GetComponent<RunningNumbersScript>().Start(moneyProfitEnemy);
        ExperienceTotal.GetComponent<RunningNumbersScript>().Start(experienceProfitLevel + experienceProfitEnemy);
        ExperienceLevel.GetComponent<RunningNumbersScript>().Start(experienceProfitLevel);
        ExperienceEnemy.GetComponent<RunningNumbersScript>().Start(experienceProfitEnemy);
        
        // Hero state changes only after every figure is computed from the temporary profits.
        HeroInformation.Hero.Money += moneyProfitLevel + moneyProfitEnemy;
        HeroInformation.Hero.LocationLevel++;
        var experience = experienceProfitLevel + experienceProfitEnemy + HeroInformation.Hero.Experience;

        var nextLevelExperience = HeroInformation.Hero.ExperienceToLevel(HeroInformation.Hero.Level + 1);

        // The hero gains a level when the combined experience reaches the next level's
        // requirement, and the surplus carries over. For example, a requirement of 500 and a total
        // of 620 give one more level with 120 experience. At most one level is gained per call.
        if (nextLevelExperience - experience <= 0)
        {
            HeroInformation.Hero.Level++;
            HeroInformation.Hero.Experience = -(nextLevelExperience - experience);
            Debug.Log("Level" + HeroInformation.Hero.Level);
            Debug.Log("Experience" + HeroInformation.Hero.Experience);
            isLevel = true;

            // Each of these counters advances by one per level gained.
            SocialHelper.IncrementAchievementProgress("ACHIEVEMENT_ID_LEVEL_1", 1, false);
            SocialHelper.IncrementAchievementProgress("ACHIEVEMENT_ID_LEVEL_2", 1, false);
            SocialHelper.IncrementAchievementProgress("ACHIEVEMENT_ID_LEVEL_3", 1, false);
            SocialHelper.IncrementAchievementProgress("ACHIEVEMENT_ID_LEVEL_4", 1, false);
        }
        else
        {
            HeroInformation.Hero.Experience = experience;
        }

        // Hero changes are saved before the social reports are sent.
        HeroInformation.Hero.SaveInformation();
        // Only the enemy money share is reported; the level bonus is left out.
        SocialHelper.ReportScore("LEADERBOARD_ID_MONEY", moneyProfitEnemy, false);
        SocialHelper.UnlockAchievement("ACHIEVEMENT_ID_FIRST_WIN", false);

        foreach (SocialAchievement achievement in SocialAchievement.Achievements)
        {
            achievement.SaveProgress();
        }
        
        // The base display runs last, after all state changes.
        base.Show();
    }

    private void Update()
    {
    }
}
