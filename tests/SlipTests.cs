/*
 * Checks timing and state that must not pile up across continues, catches and restarts: one
 * countdown clock, one Owner per house, and level-ups and rewards counted once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SlipTests : GameTest
{
    [Fact]
    public void TheClockRunsAgainAfterAContinueFromTheUfo()
    {
        StartRun();
        Ring();
        // The continue hides the hurry-up warning, which returns once power has fallen to 3 after
        // 4.5 seconds.
        Do("wait 19", "click ContinueView.OnClickedBtn_Continue");
        Assert.False(Game._UIControl._PlayView._Go_HurryUp.activeSelf);
        Do("wait 4.5");
        Assert.Equal(3, Game.GetPower());
        Assert.True(Game._UIControl._PlayView._Go_HurryUp.activeSelf);
        Do("wait 7.5");
        Assert.Contains("canvas: PlayView, ResultView", Screen);
        // Split yields two parts only when the alien sound was printed exactly once.
        Assert.Equal(2, Output.Split("sound: Audio_Alien").Length);
    }

    [Fact]
    public void AContinueAfterACatchKeepsASingleClock()
    {
        StartRun();
        CatchByOwner();
        Do("click ContinueView.OnClickedBtn_Continue", "wait 6");
        int power = Game.GetPower();
        Do("wait 2");
        // A single clock takes one power per second, so 2 seconds cost exactly 2.
        Assert.Equal(power - 2, Game.GetPower());
    }

    [Fact]
    public void TheSecondACatchCutsShortIsNotCounted()
    {
        // With one level-up at 3 seconds, the level must still read 0 one second after the catch.
        Game._Arr_DifLevelUpTime = new[] { 3 };
        StartRun();
        CatchByOwner();
        Do("wait 1");
        Assert.Contains("Text_DifLevel: LEVEL 0", Screen);
    }

    [Fact]
    public void ARestartInTheSecondARunEndsKeepsASingleClock()
    {
        StartRun();
        CatchByOwner();
        Do("click ContinueView.OnClickedBtn_Close", "click ResultView.OnClickedBtn_Restart");
        StartRun();
        Ring();
        Do("wait 8.5");
        Assert.Equal(Game._Int_MaxPower - 1, Game.GetPower());
    }

    [Fact]
    public void EachHouseKeepsOneOwnerAcrossRestarts()
    {
        for (int i = 0; i < 2; i++)
        {
            PlayToResult();
            Do("click ResultView.OnClickedBtn_Restart");
        }
        // Two full runs and restarts must leave exactly one Owner child per house and no extra
        // Owner objects anywhere.
        Assert.All(Houses, h => Assert.Single(h.transform._Children, t => t.name == "Owner"));
        Assert.Equal(Houses.Length, Engine.Objects.Count(g => g.name == "Owner"));
    }

    [Fact]
    public void RewardsPayAfterEveryCoinOfTheRunWasPickedUp()
    {
        StartRun();
        Vector3 door = Player.transform.position;
        // ToList snapshots the active coins first, since picking one up may change what the query
        // returns.
        foreach (Coin coin in Obstacles._Arr_Coin.Where(c => c.isActiveAndEnabled).ToList())
        {
            MoveTo(coin.transform.position);
            Do("wait 0.5");
        }
        Assert.Equal(5, DataConrol.Instance.GetGold());
        MoveTo(door);
        CatchByOwner();
        Do("click ContinueView.OnClickedBtn_Close", "click ResultView.OnClickedBtn_ADCoin", "click ResultView.OnClickedBtn_Gift");
        int paid = DataConrol.Instance.GetGold() - 5;
        Assert.InRange(paid, Result._Int_MinADCoin + Result._Int_MinGiftCoin, Result._Int_MaxADCoin + Result._Int_MaxGiftCoin - 2);
        Assert.Contains("Gold: " + (5 + paid) + "\n", Screen);
    }
}
