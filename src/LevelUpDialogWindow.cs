/*
 * Level-up dialog that writes the hero's current level into its text and, at certain levels, a
 * localized message about a newly opened location, weapon or shield, then opens through the base
 * dialog. Both Show overloads do the same text setup and differ only in which base Show they call.
 */
using UnityEngine;
using AssemblyCSharp;

public class LevelUpDialogWindow : DialogWindow
{
    public tk2dTextMesh Level;
    public tk2dTextMesh Message;
    void Start()
    {
	    	base.Start();
    }
    public void Show()
    {
        Level.text = HeroInformation.Hero.Level.ToString();
        Level.Commit();
        // The three level sets don't overlap, so at most one message is written; at any other
        // level Message keeps its previous text.
        if(HeroInformation.Hero.Level == 5 || HeroInformation.Hero.Level == 15 || HeroInformation.Hero.Level == 30)
        {
            Message.text = LanguageManager.GetText("_newlocationisopen");
            Message.Commit();
        }
        if ((HeroInformation.Hero.Level == 6 || HeroInformation.Hero.Level == 11) || (HeroInformation.Hero.Level == 20 || HeroInformation.Hero.Level == 32))
        {
            Message.text = LanguageManager.GetText("_newweaponisopen");
            Message.Commit();
        }
        if (HeroInformation.Hero.Level == 8 || HeroInformation.Hero.Level == 23)
        {
            Message.text = LanguageManager.GetText("_newshieldisopen");
            Message.Commit();
        }
        base.Show();
    }
    /// <summary>
    /// Same setup as Show(), then opens with the given time.
    /// </summary>
    public override void Show(float time)
    {
        Level.text = HeroInformation.Hero.Level.ToString();
        Level.Commit();
        if (HeroInformation.Hero.Level == 5 || HeroInformation.Hero.Level == 15 || HeroInformation.Hero.Level == 30)
        {
            Message.text = LanguageManager.GetText("_newlocationisopen");
            Message.Commit();
        }
        if ((HeroInformation.Hero.Level == 6 || HeroInformation.Hero.Level == 11) || (HeroInformation.Hero.Level == 20 || HeroInformation.Hero.Level == 32))
        {
            Message.text = LanguageManager.GetText("_newweaponisopen");
            Message.Commit();
        }
        if (HeroInformation.Hero.Level == 8 || HeroInformation.Hero.Level == 23)
        {
            Message.text = LanguageManager.GetText("_newshieldisopen");
            Message.Commit();
        }
        base.Show(time);
    }
    void Update()
    {
    }
}
