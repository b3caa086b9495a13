using System.Linq;
using UnityEngine;
using Xunit;

public class SmokeTests : SceneTest
{
    [Fact]
    public void MatchBuilds()
    {
        var m = Match.Build();
        Engine.Frames(3);
        Assert.Same(m.players[0], m.game.fpc);
        var block = Object.FindObjectsOfType<UseableObject>().Single();
        Match.Run("Mouse0");
        Assert.Equal("9 / 10", m.players[0].weapon.activWeapon.ammo);
        Assert.Equal(new Vector3(0, 0, 6), block.transform.localEulerAngles);
        Assert.Single(m.game.GetPickupList());
    }
}
