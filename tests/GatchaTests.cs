/*
 * Drives the gacha screen through the host. Each case adds gold, plays one run to the result
 * screen and clicks its gacha button. It then checks the gold, the owned characters, the saved
 * prefs, the sounds and the animator speeds around a buy, a rebuy or a play. The drawn character's
 * number is read from the name of the object the gacha screen shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GatchaTests : GameTest
{
    GatchaManager Gatcha => Find<GatchaManager>();
    DataConrol Data => DataConrol.Instance;

    /// <summary>
    /// A name such as "Character_12(Clone)" splits on '_' and '(' into Character, 12 and Clone), so
    /// piece 1 gives 12.
    /// </summary>
    int Drawn => int.Parse(Gatcha._Go_Character.name.Split('_', '(')[1]);

    void Open(int gold)
    {
        // Gold is added before the run, so the result screen already holds it when the gacha
        // button is clicked; Open(0) reopens the gacha with whatever gold is left.
        Data.AddGold(gold);
        PlayToResult();
        Do("click ResultView.OnClickedBtn_Gatcha");
    }

    [Fact]
    public void TheGachaOpensWithAHundredGoldShowingADrawnCharacter()
    {
        // 99 gold is one short, so the click leaves scene 0 in place; the single extra gold brings
        // it to 100, and the same click then loads scene 2.
        Open(99);
        Assert.Contains("scene 0", Screen);
        Data.AddGold(1);
        Do("click ResultView.OnClickedBtn_Gatcha");
        Assert.Contains("scene 2", Screen);
        Assert.Contains("Btn_Buy", Screen);
        Assert.Contains("Text_Gold: 100", Screen);
        Assert.InRange(Drawn, 1, 31);
        Assert.Contains("Text_IsNewCharacter: NEW!", Screen);
        // Owning indexes 1 to 31 covers every value Drawn may take, so the next draw cannot be
        // new; the 100 gold was not spent, so Open(0) can open the gacha again.
        for (int i = 1; i < 32; i++) Data.SetOnCharacterIndex(i);
        Do("click GatchaManager.OnClickedBtn_Play");
        Open(0);
        Assert.Contains("Text_IsNewCharacter: Already owned", Screen);
    }

    [Fact]
    public void BuyingTakesTheGoldOwnsTheCharacterAndPlaysTheDraw()
    {
        Open(150);
        int drawn = Drawn;
        Do("click GatchaManager.OnClickedBtn_Buy");
        // 150 - 100 leaves 50 gold; the drawn index becomes owned and is written under the prefs
        // key KEY_1.
        Assert.Equal((50, true, drawn), (Data.GetGold(), Data.GetChracterIsOwnedWithIndex(drawn), PlayerPrefs.GetInt("KEY_1")));
        Assert.DoesNotContain("Btn_", Screen);
        // The draw is timed from the Buy click. At 1.1 s the door sound has played, the animator
        // runs at 5.9 and every particle is on. At 2.6 s the trumpet has played at 4.5. At 3.1 s
        // the speed is back to 1 with ReBuy and Play shown, which is why the other cases wait 3.5
        // s.
        Do("wait 1.1");
        Assert.EndsWith("sound: Audio_Door\n", Output);
        Assert.Equal(5.9f, Gatcha._Animator_Character.speed, 3);
        Assert.True(Gatcha._Arr_Particle.All(p => p.isPlaying));
        Do("wait 1.5");
        Assert.Equal(4.5f, Gatcha._Animator_Character.speed, 3);
        Assert.EndsWith("sound: Audio_Trumpet\n", Output);
        Do("wait 0.5");
        Assert.Equal(1f, Gatcha._Animator_Character.speed);
        Assert.Contains("Btn_ReBuy, Btn_Play", Screen);
    }

    [Fact]
    public void WithoutEnoughGoldBuyAndReBuyOnlyClick()
    {
        // 100 gold pays for exactly one draw; with 0 left, ReBuy and Buy only play the button
        // sound, keep the shown character and leave two characters owned.
        Open(100);
        Do("click GatchaManager.OnClickedBtn_Buy", "wait 3.5");
        int drawn = Drawn;
        Do("click GatchaManager.OnClickedBtn_ReBuy", "click GatchaManager.OnClickedBtn_Buy");
        Assert.Equal(drawn, Drawn);
        Assert.Equal(0, Data.GetGold());
        Assert.Equal(2, Data.GetCharacterIndexArr().Count(owned => owned));
        Assert.EndsWith("sound: Audio_Button\nsound: Audio_Button\n", Output);
    }

    [Fact]
    public void ReBuyDrawsAndBuysAnotherCharacter()
    {
        // 200 gold covers Buy and ReBuy at 100 each; the rebuy's draw is owned, saved as the last
        // character, and replaces the shown character rather than adding a second child.
        Open(200);
        Do("click GatchaManager.OnClickedBtn_Buy", "wait 3.5", "click GatchaManager.OnClickedBtn_ReBuy");
        Assert.Equal(0, Data.GetGold());
        Assert.True(Data.GetChracterIsOwnedWithIndex(Drawn));
        Assert.Equal(Drawn, Data.GetLastCharacterIndex());
        Assert.Single(Gatcha._Rtr_Character._Children);
        Assert.DoesNotContain("Btn_", Screen);
    }

    [Fact]
    public void PlayLoadsTheGameWithTheNewCharacter()
    {
        // Play goes back to scene 0 with the player using the character just drawn.
        Open(100);
        int drawn = Drawn;
        Do("click GatchaManager.OnClickedBtn_Buy", "wait 3.5", "click GatchaManager.OnClickedBtn_Play");
        Assert.Contains("scene 0", Screen);
        Assert.Equal(drawn, Player._Int_Index);
    }
}
