/*
 * Plays runs through the host and checks the game in motion. The cases cover the first-start
 * tutorial, steering by the two halves of the screen, ringing and combo scoring, and the clock
 * that drains power until the UFO takes the player. They also cover the level-ups that bring new
 * catchers, which catcher ends a run, coins and the chasing camera. Positions are set with MoveTo,
 * which runs one frame, and time passes through wait commands. Each check therefore reads the
 * state after a known span from the last ring or click.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void StartShowsThePlayViewCoinsAndTheTutorialOnTheFirstPlayOnly()
    {
        // The tutorial shows only on the first start: Restart boots on the same prefs file, and
        // the second start leaves the tutorial out.
        StartRun();
        Assert.Contains("canvas: PlayView, TutorialView, InputManager, Gold", Screen);
        Assert.Equal(Game._Int_StartCoinNum, Obstacles._Arr_Coin.Count(c => c.isActiveAndEnabled));
        Restart();
        StartRun();
        Assert.Contains("canvas: PlayView, InputManager, Gold", Screen);
    }

    [Fact]
    public void TheHalvesOfTheScreenSteerAndThePlayerMovesOnlyInPlay()
    {
        StartRun();
        Vector3 start = Player.transform.position;
        // Holding the left half for a second before the first ring leaves the player where it was.
        Do("click InputManager.OnPointerDown_Left", "wait 1");
        Assert.Equal(start, Player.transform.position);
        Ring();
        Do("click InputManager.OnPointerDown_Left", "wait 0.5");
        // Half a second on the left brings the heading to 250°–270°. Half a second on the right
        // then brings it to between -15° and 5°, since (y + 15) % 360 falling in 0..20 means y is
        // 345–360 or 0–5.
        Assert.InRange(Player.transform.eulerAngles.y, 250, 270);
        Do("click InputManager.OnPointerDown_Right", "wait 0.5");
        Assert.InRange((Player.transform.eulerAngles.y + 15) % 360, 0, 20);
        Do("click InputManager.OnPointerUp");
        float heading = Player.transform.eulerAngles.y;
        Vector3 from = Player.transform.position;
        Do("wait 1");
        // With the pointer up, one second moves the player about 4 units along its forward (to
        // within 0.2) and keeps the heading to two places.
        Assert.InRange((Player.transform.position - from - Player.transform.forward * 4).magnitude, 0, 0.2f);
        Assert.Equal(heading, Player.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void RingingScoresLightsTheComboAndLetsTheOwnerOut()
    {
        StartRun();
        // The run begins with the player on exactly one house's door, to within 0.01.
        House first = Houses.Single(h => (h._Tr_Door.position - Player.transform.position).magnitude < 0.01f);
        Assert.True(Input._Go_RingButton.activeInHierarchy);
        Ring();
        // The first ring reports the first-run achievement, scores 1, lights the first combo mark
        // and hides the ring button. The owner comes out 0.6 s later and starts its pathfinder 2 s
        // after that. Within another 0.5 s it is more than 0.5 from the door, and its gap to the
        // player has grown by less than 1.
        Assert.Contains("achievement: " + GPG_RDD.achievement_my_first_run, Output);
        Assert.Contains("Text_Score: 1", Screen);
        Assert.True(Game._UIControl._PlayView._Arr_Combo[0].activeSelf);
        Assert.False(Input._Go_RingButton.activeInHierarchy);
        Assert.False(first._Enemy.gameObject.activeSelf);
        Do("wait 0.6");
        Assert.True(first._Enemy.gameObject.activeSelf);
        Do("wait 2");
        Assert.True(first._Enemy.pathfinder.enabled);
        float gap = (first._Enemy.transform.position - Player.transform.position).magnitude;
        Do("wait 0.5");
        Assert.True((first._Enemy.transform.position - first._Tr_Door.position).magnitude > 0.5f);
        Assert.True((first._Enemy.transform.position - Player.transform.position).magnitude < gap + 1);

        // These are the scores after rings two to ten. Each ring adds 1, except the fifth, which
        // adds 5 (4 to 9), and the tenth, which adds 10 (13 to 23).
        int[] scores = { 2, 3, 4, 9, 10, 11, 12, 13, 23 };
        var others = Houses.Where(h => h != first).ToArray();
        for (int i = 0; i < scores.Length; i++)
        {
            MoveTo(others[i]._Tr_Door.position);
            Assert.True(Input._Go_RingButton.activeInHierarchy);
            Ring();
            Assert.Contains("Text_Score: " + scores[i] + "\n", Screen);
            // Only after the second ring does the player go back to the first house, where the
            // ring button no longer shows.
            if (i > 0) continue;
            MoveTo(first._Tr_Door.position);
            Assert.False(Input._Go_RingButton.activeInHierarchy);
        }
        // After the tenth ring the combo is back at 0 with no combo mark lit.
        Assert.Equal(0, Game.GetCombo());
        Assert.DoesNotContain(Game._UIControl._PlayView._Arr_Combo, c => c.activeSelf);
    }

    [Fact]
    public void TheClockFailsTheComboThenDrainsPowerUntilTheUfoTakesThePlayer()
    {
        StartRun();
        Ring();
        Do("wait 6.5");
        Vector3 owner = Houses.Single(h => h.GetIsEmpty())._Enemy.transform.position;
        // The second ring is made 6.5 s after the first, at the door farthest from the rung
        // house's owner, so that owner does not catch the player while the clock runs.
        MoveTo(Houses.OrderBy(h => (h._Tr_Door.position - owner).magnitude).Last()._Tr_Door.position);
        Ring();
        Do("wait 6");
        // Timed from the second ring: at 6 s the combo is still 2, and at 7 s it has dropped to 0
        // with power still full. At 8 s no owner is out and no house is empty. At 11 s power is 3,
        // with the hurry-up sign shown and the fill at 0.43. At 15 s the UFO is out with the game
        // paused, and at 18 s the continue offer shows.
        Assert.Equal(2, Game.GetCombo());
        Do("wait 1");
        Assert.Equal(0, Game.GetCombo());
        Assert.Equal(Game._Int_MaxPower, Game.GetPower());
        Do("wait 1");
        Assert.DoesNotContain(Houses, h => h._Enemy.gameObject.activeSelf || h.GetIsEmpty());
        Do("wait 3");
        Assert.Equal(3, Game.GetPower());
        Assert.True(Game._UIControl._PlayView._Go_HurryUp.activeSelf);
        Assert.Contains("Image_Power: 0.43", Screen);
        Do("wait 4");
        Assert.True(Obstacles._Ufo.gameObject.activeSelf);
        Assert.Equal(GameState.Pause, Game.GetGameState());
        Do("wait 3");
        Assert.Contains("canvas: PlayView, ContinueView, TutorialView, InputManager, Gold", Screen);
    }

    [Fact]
    public void LevelsBringGuardsBarricadesCarsTheHelicopterAndTheAim()
    {
        // Level-up times of 1 to 5 s raise the level once a second, so 5.2 s after the start it
        // reads LEVEL 5 with five level-up sounds.
        Game._Arr_DifLevelUpTime = new[] { 1, 2, 3, 4, 5 };
        StartRun();
        Ring();
        // Circles on a spot out of every catcher's reach, the farther one from the owner.
        Vector3 owner = Houses.Single(h => h.GetIsEmpty())._Tr_Door.position;
        // The spot is at x = -8 when the owner's door has x > 0, and at x = 8 otherwise.
        Vector3 spot = new Vector3(owner.x > 0 ? -8 : 8, 0, 0);
        MoveTo(spot);
        Do("click InputManager.OnPointerDown_Left", "wait 5.2");
        Assert.Contains("Text_DifLevel: LEVEL 5", Screen);
        // Splitting on the sound gives one more piece than there are sounds, hence the - 1.
        Assert.Equal(5, Output.Split("sound: Audio_LevelUp").Length - 1);
        Assert.All(Obstacles._Arr_Barricades, b => Assert.True(b.activeSelf));
        Assert.All(Obstacles._Arr_Snipers, s => Assert.Equal(5, s.transform.position.y));
        Assert.True(Obstacles._Aim.gameObject.activeSelf && Obstacles._Helicopter.gameObject.activeSelf);
        var watched = new Component[] { Obstacles._Arr_Cops[0], Obstacles._Arr_Cars[0], Obstacles._Helicopter };
        var before = watched.Select(c => c.transform.position).ToArray();
        // In the next 0.5 s cop 0, car 0 and the helicopter each move more than 0.5, and the aim
        // closes on the spot by more than 1.
        float aimGap = (Obstacles._Aim.transform.position - spot).magnitude;
        Do("wait 0.5");
        for (int i = 0; i < watched.Length; i++)
            Assert.True((watched[i].transform.position - before[i]).magnitude > 0.5f);
        Assert.True((Obstacles._Aim.transform.position - spot).magnitude < aimGap - 1);

        Cop cop = Obstacles._Arr_Cops[1];
        // Coming within 3 units of cop 1 plays the police radio within 0.3 s; moving to (18, 0, 0)
        // plays the car sound without ending the play yet.
        MoveTo(cop.transform.position + new Vector3(3, 0, 0));
        Do("wait 0.3");
        Assert.Contains("sound: Audio_PoliceRadio", Output);
        Car car = Obstacles._Arr_Cars[1];
        MoveTo(new Vector3(18, 0, 0));
        Do("wait 0.3");
        Assert.Contains("sound: Audio_Car", Output);
        Assert.Equal(GameState.Play, Game.GetGameState());
        // A catch pauses the chase; after the continue the car chases again.
        Do("wait 3");
        Assert.Equal(GameState.Pause, Game.GetGameState());
        Do("click ContinueView.OnClickedBtn_Continue");
        // After the continue, car 1 moves more than 0.5 in half a second.
        Vector3 chasing = car.transform.position;
        Do("wait 0.5");
        Assert.True((car.transform.position - chasing).magnitude > 0.5f);
    }

    [Fact]
    public void EachCatcherEndsTheRunWithItsDieIndexOnlyInPlay()
    {
        string[] achievements = { GPG_RDD.achievement_home, GPG_RDD.achievement_police, GPG_RDD.achievement_police_car, GPG_RDD.achievement_helicopter, GPG_RDD.achievement_sniper };
        // Index 0 is the rung house's owner, followed by the cop, the car, the helicopter and the
        // aim, each with its own achievement. Every pass ends with Restart, so the obstacles are
        // looked up again at the top of each pass.
        for (int index = 0; index < 5; index++)
        {
            ObstacleManager obstacles = Obstacles;
            System.Action[] show = { () => { }, obstacles.ShowCops, obstacles.ShowCars, obstacles.ShowHelicopter, obstacles.ShowAim };
            show[index]();
            Do("wait 1");
            Component[] catchers = { null, obstacles._Arr_Cops[0], obstacles._Arr_Cars[0], obstacles._Helicopter, obstacles._Aim };
            // Before the run starts, touching a shown catcher leaves the game in Ready; the player
            // is then put back where it stood.
            if (index > 0)
            {
                Vector3 door = Player.transform.position;
                MoveTo(catchers[index].transform.position);
                Assert.Equal(GameState.Ready, Game.GetGameState());
                MoveTo(door);
            }
            StartRun();
            Ring();
            Do("wait 2.6");
            House rung = Houses.Single(h => h.GetIsEmpty());
            // In play, the same touch pauses the game, and closing the continue offer reports that
            // catcher's achievement.
            MoveTo((index == 0 ? rung._Enemy : catchers[index]).transform.position);
            Assert.Equal(GameState.Pause, Game.GetGameState());
            Do("click ContinueView.OnClickedBtn_Close");
            Assert.Contains("achievement: " + achievements[index], Output);
            Restart();
        }
    }

    [Fact]
    public void ACoinPaysItsValueOnceAndHides()
    {
        StartRun();
        Coin coin = Obstacles._Arr_Coin.First(c => c.isActiveAndEnabled);
        // Stepping on the coin, waiting and stepping on its spot again pays its value only once.
        // Gold and KEY_2 equal _value, and the split on the coin sound gives 2 pieces, meaning one
        // sound. The coin is then hidden.
        MoveTo(coin.transform.position);
        Do("wait 0.5");
        MoveTo(coin.transform.position);
        Assert.Contains("Gold: " + coin._value + "\n", Screen);
        Assert.Equal(coin._value, PlayerPrefs.GetInt("KEY_2"));
        Assert.Equal(2, Output.Split("sound: Audio_GetCoin").Length);
        Assert.False(coin.gameObject.activeSelf);
    }

    [Fact]
    public void TheCameraFollowsThePlayerOnTheGroundAtItsOffset()
    {
        // With an offset of (0, 30, -6), after 3 s of turning the camera sits at a height of 30.
        // Its x and z are within 1.5 of the player's, with the z shifted by -6.
        Find<ChasingCamera>()._Vec3_OffSet = new Vector3(0, 30, -6);
        StartRun();
        Ring();
        Do("click InputManager.OnPointerDown_Left", "wait 3");
        Vector3 camera = Find<ChasingCamera>().transform.position, player = Player.transform.position;
        Assert.Equal(30, camera.y);
        Assert.InRange(new Vector3(camera.x - player.x, 0, camera.z - player.z + 6).magnitude, 0, 1.5f);
    }
}
