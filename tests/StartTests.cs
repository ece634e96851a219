/*
 * Checks the state right after boot: scene 0 shows the intro and gold, and the player stands
 * within 0.01 units of some house door.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void Scene0ShowsTheIntroWithThePlayerAtAHouseDoor()
    {
        string screen = Screen;
        Assert.Contains("scene 0", screen);
        Assert.Contains("canvas: IntroView, Gold", screen);
        var doors = UnityEngine.Object.FindObjectOfType<ObstacleManager>()._Arr_Section
            .SelectMany(s => s._Arr_Block).SelectMany(b => b._Arr_House).Select(h => h._Tr_Door.position);
        Assert.Contains(doors, d => (d - Player.transform.position).magnitude < 0.01f);
    }
}
