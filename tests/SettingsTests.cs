/*
 * Exercises the settings panel and the preferences behind it: opening it from play and from the
 * result screen, the sound, language and notice toggles, the tutorial, and the first-run language
 * choice. Toggles are checked through the button colour alpha, 1 for on and 0.5 for off, and
 * through the integers stored in PlayerPrefs. Restart and Host.Boot bring the game back up, so
 * values checked after them come from saved state.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
    SettingView Settings => Game._UIControl._SettingView;

    [Fact]
    public void SettingsOpenFromPlayAndResultShowingTheSavedChoices()
    {
        DataConrol.Instance.SetAlarmFlag(false);
        StartRun();
        Do("click UIControl.OnClickedBtn_Setting");
        Assert.Contains("SettingView", Screen);
        Assert.Contains("Text_Language: ENG", Screen);
        Assert.Equal(1f, Settings._Btn_Sound.colors.normalColor.a);
        // With the alarm flag saved as false, the notice button shows half alpha.
        Assert.Equal(0.5f, Settings._Btn_AlarmIcon.colors.highlightedColor.a);
        Do("click SettingView.OnClickedBtn_Close");
        Assert.DoesNotContain("SettingView", Screen);
        // The catch opens ContinueView; closing it leads to ResultView, which has its own settings
        // button.
        CatchByOwner();
        Do("click ContinueView.OnClickedBtn_Close", "click ResultView.OnClickedBtn_Setting");
        Assert.Contains("SettingView", Screen);
    }

    [Fact]
    public void SoundTurnsEverySoundOffAndStaysOffInTheNextRun()
    {
        Do("click UIControl.OnClickedBtn_Setting", "click SettingView.OnClickedBtn_Sound");
        Assert.Equal(0.5f, Settings._Btn_Sound.colors.normalColor.a);
        Assert.Equal(0, PlayerPrefs.GetInt("KEY_4"));
        Restart();
        // Only output printed after the restart is searched, so sounds from the first run can
        // neither satisfy nor break the check.
        int printed = Output.Length;
        StartRun();
        Ring();
        Assert.DoesNotContain("sound:", Output.Substring(printed));
        Do("click UIControl.OnClickedBtn_Setting", "click SettingView.OnClickedBtn_Sound");
        // The button sound of the click that turns sound back on is the last thing printed.
        Assert.EndsWith("sound: Audio_Button\n", Output);
        Assert.Equal(1f, Settings._Btn_Sound.colors.normalColor.a);
    }

    [Fact]
    public void LanguageStepsBetweenEnglishAndKoreanForTheNextTexts()
    {
        Do("click UIControl.OnClickedBtn_Setting", "click SettingView.OnClickedBtn_Language");
        Assert.Contains("Text_Language: KOR", Screen);
        Assert.Equal(1, PlayerPrefs.GetInt("KEY_6"));
        Do("click SettingView.OnClickedBtn_Tutorial");
        Assert.Contains("Tuto_0: 문 앞에서 벨 버튼을 누르세요", Screen);
        Do("click SettingView.OnClickedBtn_Language");
        Assert.Contains("Text_Language: ENG", Screen);
    }

    [Fact]
    public void NoticeFlipsAndSavesAndRestorePlaysTheButton()
    {
        Do("click UIControl.OnClickedBtn_Setting", "click SettingView.OnClickedBtn_Notice");
        Assert.Equal(0.5f, Settings._Btn_AlarmIcon.colors.normalColor.a);
        Assert.Equal(0, PlayerPrefs.GetInt("KEY_5"));
        Do("click SettingView.OnClickedBtn_Notice", "click SettingView.OnClickedBtn_Restore");
        Assert.Equal(1, PlayerPrefs.GetInt("KEY_5"));
        Assert.EndsWith("sound: Audio_Button\n", Output);
    }

    [Fact]
    public void TheTutorialShowsItsStepsAndCloses()
    {
        StartRun();
        Assert.Contains("Tuto_2: Ring again before the time runs out", Screen);
        Assert.Equal("ShowTuto_A", Game._UIControl._Animator_Tutorial._Current.name);
        Do("click UIControl.ShowTutorial_B");
        Assert.Equal("ShowTuto_B", Game._UIControl._Animator_Tutorial._Current.name);
        Do("click UIControl.HideTutorialView");
        Assert.DoesNotContain("TutorialView", Screen);
        Do("click UIControl.OnClickedBtn_Setting", "click SettingView.OnClickedBtn_Tutorial");
        Assert.Contains("TutorialView", Screen);
    }

    [Fact]
    public void TheFirstRunPicksKoreanOnlyForAKoreanSystem()
    {
        foreach (var (system, label) in new[] { (SystemLanguage.Korean, "KOR"), (SystemLanguage.Japanese, "ENG") })
        {
            // Deleting the prefs file before each boot makes both passes a first run, where the
            // system language picks the default.
            Engine.Quit();
            File.Delete(_Prefs);
            Application.systemLanguage = system;
            Host.Boot(_Prefs);
            Do("click UIControl.OnClickedBtn_Setting");
            Assert.Contains("Text_Language: " + label, Screen);
        }
    }

    [Fact]
    public void ProgressIsThereAfterTheProgramStartsAnewInAnotherRegion()
    {
        CultureInfo region = CultureInfo.CurrentCulture;
        // Saving under de-DE and loading under en-US means any number or date written in one
        // culture's format is read in the other's.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        DataConrol data = DataConrol.Instance;
        data.AddGold(150);
        data.SetOnCharacterIndex(3);
        data.SetLastCharacterIndex(3);
        data.SetSoundFlag(false);
        data.SetAlarmFlag(false);
        data.SetLanguageIndex(1);
        data.SaveLastADCoint();
        data.SaveLastGift();
        data.SaveReviewedVersion();
        data.SaveFaceBook();
        PlayToResult();
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        // The finally restores the caller's culture even if Restart throws, so later tests are not
        // left in en-US.
        try { Restart(); } finally { CultureInfo.CurrentCulture = region; }
        // The instance is fetched again after Restart so the values come from the rebooted game.
        data = DataConrol.Instance;
        Assert.Equal((150, 1, true, 3, 1), (data.GetGold(), data.GetBestScore(), data.GetChracterIsOwnedWithIndex(3), data.GetLastCharacterIndex(), data.GetLanguageIndex()));
        Assert.Equal((false, false, true, "1.0", true), (data.GetSoundFlag(), data.GetAlarmFlag(), data.GetTutoFlag(), data.GetReviewedVersion(), data.GetFaceBookFlag()));
        // The free coin and present times were saved moments earlier, so they must lie within a
        // minute of now.
        Assert.InRange((System.DateTime.UtcNow - data.GetLastFreeCoin()).TotalMinutes, 0, 1);
        Assert.InRange((System.DateTime.UtcNow - data.GetLastPresent()).TotalMinutes, 0, 1);
        Assert.Equal(3, Player._Int_Index);
    }
}
