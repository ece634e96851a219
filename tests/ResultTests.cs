/*
 * Plays runs through the host up to the continue and result screens and checks what each of their
 * buttons and timers does. The cases cover the rewarded continue, the end motion of each end, the
 * best score and its leaderboard report, the language of the texts, the coin, gift and prompt
 * payouts, and the two restarts. Several cases call Restart, which boots again on the same prefs
 * file while the console output keeps accumulating. Output therefore holds every run, and what was
 * saved, such as the best score or a taken gift, carries into the next boot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    [Fact]
    public void OneContinueResumesWithFullPowerAndThreeSecondsOfInvincibility()
    {
        // A catch by the owner first offers a continue with a count of 5; the continue plays a
        // rewarded video and resumes with full power and the UFO hidden.
        StartRun();
        CatchByOwner();
        Assert.Contains("ContinueView", Screen);
        Assert.Contains("Text_Count: 5", Screen);
        Do("click ContinueView.OnClickedBtn_Continue");
        Assert.Contains("ad: rewardedVideo", Output);
        Assert.DoesNotContain("ContinueView", Screen);
        Assert.Equal(GameState.Play, Game.GetGameState());
        Assert.Equal(Game._Int_MaxPower, Game.GetPower());
        Assert.False(Obstacles._Ufo.gameObject.activeSelf);
        Vector3 owner = Owner.transform.position;
        // Stepping 5 units away and back makes each touch a new contact. In the first 3 s after
        // the continue, touching the owner leaves the game in Play. Once 3.1 s have passed, the
        // same touch ends the run.
        MoveTo(owner + new Vector3(5, 0, 0));
        MoveTo(owner);
        Assert.Equal(GameState.Play, Game.GetGameState());
        Do("wait 3.1");
        MoveTo(Owner.transform.position + new Vector3(5, 0, 0));
        MoveTo(Owner.transform.position);
        Assert.Equal(GameState.End, Game.GetGameState());
        Assert.Contains("canvas: PlayView, ResultView", Screen);
    }

    [Fact]
    public void TheEndShowsTheResultWithTheEndMotionOfTheDieIndex()
    {
        // 19 s without another ring are enough for the continue offer to show; leaving it
        // unanswered for 5.1 s runs past its count of 5 and shows the result.
        StartRun();
        Ring();
        Do("wait 19");
        Assert.Contains("ContinueView", Screen);
        Do("wait 5.1");
        Assert.Contains("canvas: PlayView, ResultView", Screen);
        Assert.Contains("sound: Audio_GameOver", Output);
        Assert.Contains("ad: video\n", Output);
        Assert.Contains("sound: Audio_Alien", Output);
        // Only the text after the game-over sound is searched, so the achievement reported at the
        // first ring does not count; this end reports none.
        Assert.DoesNotContain("achievement: ", Output.Split("sound: Audio_GameOver")[1]);
        Assert.True(System.IO.File.Exists(_Prefs));
        // Of the six end motions, only index 5 shows for this end, and only index 0 shows after
        // the owner's catch in the next run.
        Assert.Equal(new[] { 5 }, Enumerable.Range(0, 6).Where(i => Result._Arr_EndMotion[i]._GameObject.activeSelf));
        Restart();
        PlayToResult();
        Assert.Contains("achievement: " + GPG_RDD.achievement_home, Output);
        Assert.Equal(new[] { 0 }, Enumerable.Range(0, 6).Where(i => Result._Arr_EndMotion[i]._GameObject.activeSelf));
    }

    [Fact]
    public void ABetterScoreIsANewBestReportedToTheLeaderboard()
    {
        // A single level-up time of 1000 s keeps the level from rising, so no new catchers join
        // during the rings.
        Game._Arr_DifLevelUpTime = new[] { 1000 };
        StartRun();
        var houses = Houses;
        // The 45 rings go round the 16 houses in turn (i % 16), each rung from its own door. The
        // resulting score of 101 is reported to the leaderboard. It passes the 100-score
        // achievement but not the 1000 one.
        for (int i = 0; i < 45; i++)
        {
            MoveTo(houses[i % 16]._Tr_Door.position);
            Assert.True(Input._Go_RingButton.activeInHierarchy);
            Ring();
            Do("wait 0.6");
        }
        Assert.Equal(GameState.Play, Game.GetGameState());
        Do("wait 2.6");
        MoveTo(Owner.transform.position);
        Do("click ContinueView.OnClickedBtn_Close");
        Assert.Contains("Text_BestScore: NEW BEST!!", Screen);
        Assert.Contains("score: LEADERBOARD_RANKING_ID 101", Output);
        Assert.Contains("achievement: ACHIEVEMENT_100_SCORE_ID", Output);
        Assert.DoesNotContain("ACHIEVEMENT_1000_SCORE_ID", Output);
        // The second run scores less, so the best stays at 101. Output holds both runs, so a
        // single score line shows that the lower score is not reported.
        Restart();
        PlayToResult();
        Assert.Contains("Text_BestScore: BEST 101", Screen);
        Assert.Single(Output.Split('\n'), l => l.StartsWith("score:"));
    }

    [Fact]
    public void ResultTextsFollowTheSavedLanguageAndTheGachaFrameNeedsAHundredGold()
    {
        // Language index 1 switches the result texts to Korean; with under 100 gold the gacha
        // frame stays hidden, and once 100 gold is added it shows from the next result on.
        DataConrol.Instance.SetLanguageIndex(1);
        PlayToResult();
        Assert.Contains("Text_ADCoin: 골드 받기", Screen);
        Assert.False(Result._Go_GatchaFrame.activeSelf);
        Assert.DoesNotContain("Text_Gatcha", Screen);
        DataConrol.Instance.AddGold(100);
        Do("click ResultView.OnClickedBtn_Restart");
        PlayToResult();
        Assert.True(Result._Go_GatchaFrame.activeSelf);
    }

    [Fact]
    public void TheAdCoinPaysAfterTheVideoAndStartsItsCooldown()
    {
        PlayToResult();
        Assert.True(Result._Btn_ADCoin.interactable);
        // The payout lies from _Int_MinADCoin up to one below _Int_MaxADCoin; the button then
        // turns off with its image at half alpha.
        Do("click ResultView.OnClickedBtn_ADCoin");
        Assert.Contains("ad: rewardedVideo", Output);
        Assert.InRange(DataConrol.Instance.GetGold(), Result._Int_MinADCoin, Result._Int_MaxADCoin - 1);
        Assert.Contains("Gold: " + DataConrol.Instance.GetGold() + "\n", Screen);
        Assert.True(Result._CoinParticle.isPlaying);
        Assert.False(Result._Btn_ADCoin.interactable);
        Assert.Equal(0.5f, Result._Image_ADCoin.color.a);
        Do("wait 1");
        // One second later the countdown reads 4:50 to 4:59.
        Assert.Matches(@"Text_ADCoinCount: 4:5\d\n", Screen);
    }

    [Fact]
    public void TheGiftPaysAndCountsDownInHoursAndMinutes()
    {
        PlayToResult();
        // The gift pays within _Int_MinGiftCoin up to one below _Int_MaxGiftCoin, and one second
        // later its count shows 5h59m.
        Do("click ResultView.OnClickedBtn_Gift");
        Assert.InRange(DataConrol.Instance.GetGold(), Result._Int_MinGiftCoin, Result._Int_MaxGiftCoin - 1);
        Assert.False(Result._Btn_Gift.interactable);
        Do("wait 1");
        Assert.Contains("Text_GiftCount: 5h59m", Screen);
    }

    [Fact]
    public void TheReviewThenTheSocialPromptPayOnceOnReturn()
    {
        PlayToResult();
        // Neither prompt shows on the first result; after a gift has been taken and the game
        // restarted, the first prompt shows and the second does not.
        Assert.False(Result._Go_Review.activeSelf || Result._GO_Facebook.activeSelf);
        Do("click ResultView.OnClickedBtn_Gift");
        Restart();
        PlayToResult();
        Assert.True(Result._Go_Review.activeSelf && !Result._GO_Facebook.activeSelf);
        // Each prompt's button opens a URL. The first pause and resume after that pays one
        // gift-sized amount, and a second pause and resume pays nothing. Both prompts are then
        // hidden.
        foreach (string button in new[] { "Review", "FaceBook" })
        {
            Do("click ResultView.OnClickedBtn_" + button);
            Assert.Contains("open url: ", Output);
            int gold = DataConrol.Instance.GetGold();
            Do("pause", "resume");
            Assert.InRange(DataConrol.Instance.GetGold() - gold, Result._Int_MinGiftCoin, Result._Int_MaxGiftCoin - 1);
            gold = DataConrol.Instance.GetGold();
            Do("pause", "resume");
            Assert.Equal(gold, DataConrol.Instance.GetGold());
            Assert.False(Result._Go_Review.activeSelf || Result._GO_Facebook.activeSelf);
            Do("click ResultView.OnClickedBtn_Restart");
            PlayToResult();
        }
        // Once both prompts have paid, neither shows again.
        Assert.False(Result._Go_Review.activeSelf || Result._GO_Facebook.activeSelf);
    }

    [Fact]
    public void RestartBringsBackTheIntroAndRestartGameStartsAtOnce()
    {
        PlayToResult();
        // Restart returns to the intro with the tutorial and gold shown, in Ready with a score of
        // 0; RestartGame instead goes straight to PlayView with the starting coins laid out again.
        Do("click ResultView.OnClickedBtn_Restart");
        Assert.Contains("canvas: IntroView, TutorialView, Gold", Screen);
        Assert.Equal(GameState.Ready, Game.GetGameState());
        Assert.Equal(0, Game.GetScore());
        PlayToResult();
        Do("click GameManager.RestartGame");
        Assert.Contains("PlayView", Screen);
        Assert.Equal(Game._Int_StartCoinNum, Obstacles._Arr_Coin.Count(c => c.isActiveAndEnabled));
    }

    [Fact]
    public void TheResultScreenShowsTheLeaderboard()
    {
        PlayToResult();
        // The SelectCharacter button opens the leaderboard UI, which the stub prints as a line.
        Do("click ResultView.OnClickedBtn_SelectCharacter");
        Assert.Contains("leaderboard\n", Output);
    }
}
