/*
 * Tests for the arena scene. They cover ground tiles laid out in a five-by-five grid, which get
 * jittered ring values and matching grey shades, start falling ring by ring once game time reaches
 * 180 seconds, and are cleared away by a garbage can. Other tests cover mesh inversion, creation
 * of the event system and key-driven movement. Each test builds its scene, advances frames through
 * Engine, and then checks which components exist, how many there are and where things are.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ArenaTests : SceneTest
{
    /// <summary>
    /// Gives the ring index of tile i in a row-major five-by-five grid, which is its distance in
    /// tiles from the nearest edge. For example, i = 7 (row 1, column 2) gives min(1, 2, 3, 2) = 1,
    /// and i = 12, the centre, gives 2.
    /// </summary>
    static int Ring(int i)
    {
        return Mathf.Min(Mathf.Min(i / 5, i % 5), Mathf.Min(4 - i / 5, 4 - i % 5));
    }

    [Fact]
    public void AfterThreeMinutesTilesFallRingByRingIntoTheGarbageCan()
    {
        var m = Match.Build();
        var tiles = m.game.aM.gM.groundTiles.ToList();
        Engine.Frame();
        // Setting each borderId to the middle of its ring removes the jitter, so which tiles fall
        // depends on the ring alone.
        tiles.ForEach(t => t.borderId = Ring(tiles.IndexOf(t)) + 0.5f);
        m.players.ToList().ForEach(p => p.GetComponent<Rigidbody>().isKinematic = true);
        m.game.currentGameTime = 180;
        Engine.Frame();
        Assert.All(tiles, t => Assert.Equal(Ring(tiles.IndexOf(t)) == 0, t.GetComponent<Rigidbody>() != null));
        Engine.Frames(130);
        // After these frames the outer ring of 16 tiles is gone, leaving 25 - 16 = 9, and ring 1
        // has started to fall.
        Assert.Equal(9, m.game.aM.gM.groundTiles.Count);
        Assert.All(tiles.Where((t, i) => Ring(i) == 0), t => Assert.True(t == null));
        Assert.All(tiles.Where((t, i) => Ring(i) > 0), t => Assert.Equal(Ring(tiles.IndexOf(t)) == 1, t.GetComponent<Rigidbody>() != null));
    }

    [Fact]
    public void TilesJitterTheirRingAndGreyByIt()
    {
        var m = Match.Build();
        var tiles = m.game.aM.gM.groundTiles;
        Engine.Frame();
        for (int i = 0; i < tiles.Count; i++)
        {
            Assert.InRange(tiles[i].borderId, Ring(i), Ring(i) + 1);
            Color c = tiles[i].GetComponent<MeshRenderer>().material.color;
            Assert.True(c == new Color(tiles[i].borderId / 20, tiles[i].borderId / 20, tiles[i].borderId / 20), c.ToString());
        }
        Assert.True(tiles.Select(t => t.borderId).Distinct().Count() > 3);
    }

    [Fact]
    public void NothingFallsBefore180sThenTheThresholdRisesATickAtATime()
    {
        var m = Match.Build();
        var centre = m.game.aM.gM.groundTiles[12];
        m.game.currentGameTime = 170;
        Engine.Frame();
        Assert.DoesNotContain(m.game.aM.gM.groundTiles, t => t.GetComponent<Rigidbody>() != null);
        // 1.505 lies just above ring 1, so the centre tile waits until the rising threshold passes
        // it, which the test pins between the 50th and 51st frame after 180 s.
        centre.borderId = 1.505f;
        m.game.currentGameTime = 180;
        Engine.Frames(50);
        Assert.Null(centre.GetComponent<Rigidbody>());
        Engine.Frame();
        Assert.NotNull(centre.GetComponent<Rigidbody>());
        Assert.Single(m.game.aM.gM.groundTiles[0].GetComponentsInChildren<Rigidbody>());
    }

    [Fact]
    public void GarbageCanRemovesWhatFallsOnIt()
    {
        var can = Make<BoxCollider>("Can").gameObject.AddComponent<GarbageCan>();
        var box = Make<Rigidbody>("Box", new Vector3(0, 2, 0));
        box.gameObject.AddComponent<BoxCollider>();
        Engine.Frames(40);
        Assert.True(box == null);
        Assert.True(can != null);
    }

    [Fact]
    public void ReverseNormalsTurnsEverySubmeshInsideOut()
    {
        var g = new GameObject("Sky");
        // The object stays inactive until the mesh and the collider are in place, so
        // ReverseNormals sees both when the object becomes active.
        g.SetActive(false);
        var mesh = new Mesh { normals = new[] { Vector3.up, Vector3.left, Vector3.forward } };
        mesh.SetTriangles(new[] { 0, 1, 2, 2, 1, 0 }, 0);
        mesh.SetTriangles(new[] { 1, 2, 0 }, 1);
        g.AddComponent<MeshFilter>().mesh = mesh;
        var collider = g.AddComponent<MeshCollider>();
        g.AddComponent<ReverseNormals>();
        g.SetActive(true);
        Assert.Equal(new[] { Vector3.down, Vector3.right, Vector3.back }, mesh.normals);
        // Each triangle's winding is flipped by swapping its first two indices, so {0,1,2} becomes
        // {1,0,2} and {2,1,0} becomes {1,2,0}.
        Assert.Equal(new[] { 1, 0, 2, 1, 2, 0 }, mesh.GetTriangles(0));
        Assert.Equal(new[] { 2, 1, 0 }, mesh.GetTriangles(1));
        Assert.Same(mesh, collider.sharedMesh);
    }

    [Fact]
    public void EventSystemCheckerMakesOneEventSystemOnlyWhenNoneExists()
    {
        Make<EventSystemChecker>("Checker");
        var made = Object.FindObjectsOfType<EventSystem>().Single();
        Assert.True(made.GetComponent<StandaloneInputModule>().forceModuleActive);
        Make<EventSystemChecker>("Checker 2");
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
    }

    [Fact]
    public void TestMovesDownOnAAndUpOnQ()
    {
        var t = Make<test>("Test");
        // Two presses of A and one of Q leave a net single step down from the origin.
        Match.Run("A");
        Match.Run("A");
        Match.Run("Q");
        Assert.True(t.transform.position == Vector3.down, t.transform.position.ToString());
    }
}
