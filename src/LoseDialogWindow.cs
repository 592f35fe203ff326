/*
 * Shows the defeat dialog: Show turns the recorded level profits into money and experience rewards
 * scaled by the spawner's level coefficients, and opening pauses the game and animates those
 * figures. From there the player can take the rewards and return to the map, possibly via a
 * level-up dialog, buy a revive through the in-app purchase manager, or give up into a follow-up
 * window. Start wires the button handlers and records the time scale, which the exit paths that
 * resume play restore.
 */
using System;
using AssemblyCSharp;
using UnityEngine;

public class LoseDialogWindow : DialogWindow
{
    public tk2dTextMesh Money;
    public tk2dTextMesh Experience;
    public tk2dUIItem NextButton;
    public tk2dUIItem ReviveButton;
    public tk2dUIItem GiveUpButton;
    public LoseDialogWindow nextWindow;
    public SpawnerScript spawner;
    public HealthScript playerHealth;
    private int moneyProfitEnemy;
    private int experienceProfitEnemy;
    private int moneyProfitLevel;
    private int experienceProfitLevel;
    private Level level;
    /// <summary>
    /// Time scale captured in Start and written back when the dialog lets play resume.
    /// </summary>
    private float timeScale;
    /// <summary>
    /// Blocks repeat revive purchases and duplicate Revive subscriptions until Revive handles the
    /// revive item or the purchase fails.
    /// </summary>
    private bool _onStartPurchase;
    /// <summary>
    /// Set once the Next button's experience crosses the next level's threshold; nothing here
    /// clears it.
    /// </summary>
    private bool isLevel;
    public DialogWindow levelDialog;
    // Use this for initialization
    void Start()
    {
        if (NextButton != null)
        {
            // Grants the scaled rewards and applies at most one level-up: with Experience 40, a
            // reward of 70 and 100 needed for the next level, the total 110 passes the threshold,
            // so Level rises by one and the 10 left over becomes the new Experience.
            NextButton.OnClick += () =>
            {
                HeroInformation.Hero.Money += moneyProfitEnemy;
                int expProfit = experienceProfitEnemy +
                          HeroInformation.Hero.Experience;
                    int nextLevelExperience = HeroInformation.Hero.ExperienceToLevel(HeroInformation.Hero.Level + 1);
                    if (nextLevelExperience - expProfit <= 0)
                    {
                        isLevel = true;
                        HeroInformation.Hero.Level++;
                        HeroInformation.Hero.Experience = -(nextLevelExperience -
                                                            expProfit);
                        Debug.Log("Level" + HeroInformation.Hero.Level);
                        Debug.Log("Experience" + HeroInformation.Hero.Experience);
                    }
                    else
                    {
                        HeroInformation.Hero.Experience = expProfit;
                    }
                    // Marks the hero's temporary run information as a loss before progress is
                    // saved.
                    HeroInformation.Hero.TempInformation.IsLose = true;

                    // On a level-up the map load waits for the level dialog's OK, so the new level
                    // is shown before the scene changes; this window closes at once.
                    if (isLevel)
                    {
                        HeroInformation.Hero.SaveInformation();
                        levelDialog.OnOk += () =>
                            {
                                Debug.Log("OnOk");
                                if (SharedObjects.Objects != null)
                                    Instantiate(SharedObjects.Objects.WaitPrefab, new Vector3(0, 0, -90), new Quaternion());
                                Time.timeScale = timeScale;
                                Application.LoadLevel("MapLevel");

                            };
                        levelDialog.Show(0);
                        Close(0);
                    }
                    else
                    {
                        if (SharedObjects.Objects != null)
                            Instantiate(SharedObjects.Objects.WaitPrefab, new Vector3(0, 0, -90), new Quaternion());
                        Time.timeScale = timeScale;
                        HeroInformation.Hero.SaveInformation();
                        Application.LoadLevel("MapLevel");
                    }
            };
        }

        if (ReviveButton != null)
        {
            // Handlers are subscribed before Buy is called, so a result raised during the call is
            // still caught.
            ReviveButton.OnClick += () =>
            {
                if (_onStartPurchase)
                {
                    return;
                }
                _onStartPurchase = true;
                IAPManager.PurchaseManager.OnItemPurchased += Revive;
                IAPManager.PurchaseManager.OnItemPurchasingError += ReviveFailed;
                IAPManager.PurchaseManager.Buy("com.pririrex.warrior.revive");
            };
        }

        if (GiveUpButton != null && nextWindow != null)
        {
            // Keeps the game paused while handing over to the follow-up window, then closes this
            // one.
            GiveUpButton.OnClick += () =>
                {
                    Time.timeScale = 0;
                    nextWindow.Show(0);
                    Close(0);
                };
        }

        // Runs once the open animation finishes: pauses play, writes each reward and passes the
        // same figure to its RunningNumbersScript.
        OnOpenComplete += () =>
            {
                Time.timeScale = 0;

                if (Money != null)
                {
                    Money.text = moneyProfitEnemy.ToString();
                    Money.Commit();

                    Money.GetComponent<RunningNumbersScript>()
                        .Start(moneyProfitEnemy);
                }
                if (Experience != null)
                {
                    Experience.text = experienceProfitEnemy.ToString();
                    Experience.Commit();

                    Experience.GetComponent<RunningNumbersScript>()
                        .Start(experienceProfitEnemy);
                }
            };

        // Closing or confirming resumes play only when no follow-up window is set; with one, the
        // pause carries over to it.
        OnClose += () =>
            {
                if (nextWindow == null)
                {
                    Time.timeScale = timeScale;
                }
            };

        OnOk += () =>
            {
                if (nextWindow == null)
                {
                    Time.timeScale = timeScale;
                }
            };

        // Recorded after the handlers are wired; this value is what the exit paths restore.
        timeScale = Time.timeScale;
    }

    private void Revive(PurchaseInformation obj)
    {
        Debug.Log("Lose purchase");
        Debug.Log(obj.ItemId);
        // Other purchases are ignored; the handler stays subscribed until the revive item arrives
        // or a purchase fails.
        if (obj.ItemId == "com.pririrex.warrior.revive")
        {
            // The player's countdown is reset to 120 and health revived before play resumes; the
            // handlers are removed and the flag cleared so a later revive can be bought.
            PersonController player =
                (PersonController) FindObjectOfType(typeof (PersonController));
            player.LevelCountDown = 120;
            playerHealth.Revive();
            Debug.Log("Revive");
            Time.timeScale = timeScale;
            IAPManager.PurchaseManager.OnItemPurchased -= Revive;
            IAPManager.PurchaseManager.OnItemPurchasingError -= ReviveFailed;
            _onStartPurchase = false;
            Close();
        }
    }

    /// <summary>
    /// A failed or declined purchase drops this attempt's handlers, so Revive can be tried again.
    /// </summary>
    /// <param name="error">The store's reason.</param>
    private void ReviveFailed(string error)
    {
        IAPManager.PurchaseManager.OnItemPurchased -= Revive;
        IAPManager.PurchaseManager.OnItemPurchasingError -= ReviveFailed;
        _onStartPurchase = false;
    }

    public void Show()
    {
        // Rewards round up: a money profit of 7 with coefficient 1.5 gives 10.5, which becomes 11.
        // The money figure is also reported as a leaderboard score and every achievement saves its
        // progress before the dialog opens.
        level = spawner.Level;
        moneyProfitEnemy = (int) Math.Ceiling(
            HeroInformation.Hero.TempInformation.LevelMoneyProfit *
            level.MoneyCoefficient);
        experienceProfitEnemy = (int) Math.Ceiling(
            HeroInformation.Hero.TempInformation.LevelExperienceProfit *
            level.ExperienceCoefficient);
        SocialHelper.ReportScore("LEADERBOARD_ID_PLACEHOLDER", moneyProfitEnemy, false);
        foreach (var achievement in SocialAchievement.Achievements)
        {
            achievement.SaveProgress();
        }
        base.Show();
    }

    public void Show(float time)
    {
        // Same reward calculation as Show(), without the leaderboard report, then opens with the
        // given time.
        level = spawner.Level;
        moneyProfitEnemy = (int)Math.Ceiling(
            HeroInformation.Hero.TempInformation.LevelMoneyProfit *
            level.MoneyCoefficient);
        experienceProfitEnemy = (int)Math.Ceiling(
            HeroInformation.Hero.TempInformation.LevelExperienceProfit *
            level.ExperienceCoefficient);
        foreach (var achievement in SocialAchievement.Achievements)
        {
            achievement.SaveProgress();
        }
        base.Show(time);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
