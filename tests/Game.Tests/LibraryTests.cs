/*
 * These tests call the helper methods of Extension directly on bare components, checking each
 * result against worked numbers. Counter adds one to calls in each of the three lifecycle
 * overrides. This lets the list test see how many stages reached each entry. Destroyed objects
 * only count as null after an Engine.Frame, so the list tests run one before calling the helpers.
 * The last test pins the default settings of the post-processing colour grading and vignette
 * models.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class LibraryTests : SceneTest
{
    /// <summary>
    /// After one pass through WakefulList, InitList and TickList, a live Counter holds 3.
    /// </summary>
    public class Counter : Extension
    {
        public int calls;

        public override void Wakeful() { calls++; }

        public override void Init() { calls++; }

        public override void Tick() { calls++; }
    }

    [Fact]
    public void MathHelpers()
    {
        var e = Make<Extension>("E");
        // Approach moves the first value toward the second by at most the third, without passing
        // it. From 0 toward 10 by 3 it gives 3. From 9 it stops at 10, and from 1 toward 0 it
        // stops at 0.
        Assert.Equal(new[] { 3, 10, 7, 0, 5 }, new[] { e.Approach(0, 10, 3), e.Approach(9, 10, 3), e.Approach(10, 0, 3), e.Approach(1, 0, 3), e.Approach(5, 5, 3) });
        // With a range of 0 to 10 and a period of 4, time 0 gives the midpoint 5, time 1 gives the
        // top 10 and time 3 the bottom 0. The next line shows that a phase of 0.25 at time 0 lands
        // on the same top as time 1.
        Assert.Equal(new[] { 5, 10, 0 }, new[] { e.Wave(0, 10, 4, 0, 0), e.Wave(0, 10, 4, 0, 1), e.Wave(0, 10, 4, 0, 3) });
        Assert.Equal(10f, e.Wave(0f, 10f, 4f, 0.25f, 0f), 4);
        // Integer wrapping counts both ends of 0..10 as inside, giving a cycle of 11. So 11
        // becomes 0, -1 becomes 10, and 29 minus 22 is 7.
        Assert.Equal(new[] { 0, 10, 7 }, new[] { e.Wrap(11, 0, 10), e.Wrap(-1, 0, 10), e.Wrap(29, 0, 10) });
        Assert.Equal(new[] { 0f, 329.5f, 10.5f }, new[] { e.Wrap(361f, 0, 360), e.Wrap(-30.5f, 0, 360), e.Wrap(370.5f, 0, 360) });
        // The vector overload wraps each component on its own, and the z value of 5, already in
        // range, passes through.
        Assert.True(e.Wrap(new Vector3(361, -30.5f, 5), 0, 360) == new Vector3(0, 329.5f, 5));
        // A chance of 101 always passes and 0 never does, so this check has no randomness.
        Assert.True(e.Chance(101) && !e.Chance(0));
        // The point (3,4) lies exactly 5 from the origin and counts as inside a radius of 5. With
        // (3,-4) against a radius of 4.9, it is outside.
        Assert.True(e.InCircle(3, 4, 5) && !e.OutCircle(3, 4, 5) && e.OutCircle(3, -4, 4.9f) && !e.InCircle(3, -4, 4.9f));
    }

    [Fact]
    public void VectorHelpers()
    {
        var e = Make<Extension>("E");
        Assert.True(e.Abs(new Vector3(-1, 2, -3)) == new Vector3(1, 2, 3));
        // Every component where the normal is nonzero is set to 0, and only z survives. A
        // projection onto the plane would have given (3.5,3.5,5) instead.
        Assert.True(e.SetNormalPartNull(new Vector3(3, 4, 5), new Vector3(1, -1, 0)) == new Vector3(0, 0, 5));
        // The component with the largest absolute value is kept with its sign, and the others
        // become 0. In the tie between -4 and 4, y wins over z.
        Assert.True(e.HighestValueOfVector(new Vector3(-5, 3, 2)) == new Vector3(-5, 0, 0));
        Assert.True(e.HighestValueOfVector(new Vector3(1, -4, 4)) == new Vector3(0, -4, 0));
        Assert.True(e.HighestValueOfVector(new Vector3(0, 1, -2)) == new Vector3(0, 0, -2));
    }

    [Fact]
    public void FindClosestTargetByTagSkipsInactiveAndMayFindNothing()
    {
        // No object is tagged yet, so the search returns null.
        var e = Make<Extension>("E", new Vector3(0, 0, 10));
        Assert.Null(e.FindClosestTargetByTag("Player"));
        var t = new[] { 4, 8, 10 }.Select(z => Make<MeshFilter>("T", new Vector3(0, 0, z)).transform).ToList();
        t.ForEach(x => x.tag = "Player");
        // The inactive target sits exactly at the searcher's position, yet the search picks z=8,
        // so inactive objects are skipped.
        t[2].gameObject.SetActive(false);
        Assert.Same(t[1], e.FindClosestTargetByTag("Player"));
        // Given a second transform at the origin, distances are measured from it, so z=4 wins.
        Assert.Same(t[0], e.FindClosestTargetByTag("Player", Make<MeshFilter>("From").transform));
    }

    [Fact]
    public void ListHelpersReturnNewListsAndEmptyTheOldOnes()
    {
        var e = Make<Extension>("E");
        var l = new List<int> { 1, 2, 1, 3 };
        // RemoveFirst returns a new list without the head, and the list passed in is emptied, as
        // the next assert checks.
        Assert.Equal(new[] { 2, 1, 3 }, e.RemoveFirst(l));
        Assert.Empty(l);
        Assert.Equal(new[] { 1, 2, 1 }, e.RemoveLast(new List<int> { 1, 2, 1, 3 }));
        // RemoveValue drops every 1, not just the first.
        Assert.Equal(new[] { 2, 3 }, e.RemoveValue(new List<int> { 1, 2, 1, 3 }, 1));
        // RemoveEntrance removes by index: index 1 drops the 2. An index of 5, past the end,
        // leaves the list unchanged.
        Assert.Equal(new[] { 1, 1, 3 }, e.RemoveEntrance(new List<int> { 1, 2, 1, 3 }, 1));
        Assert.Equal(new[] { 1, 3 }, e.RemoveEntrance(new List<int> { 1, 3 }, 5));
        var dead = Make<MeshFilter>("Dead").transform;
        Object.Destroy(dead.gameObject);
        // The destroyed transform compares equal to null only after this frame, and ClearNull then
        // drops it together with the plain null.
        Engine.Frame();
        Assert.Equal(new[] { e.transform }, e.ClearNull(new List<Transform> { null, e.transform, dead }));
    }

    [Fact]
    public void ListTicksSkipAndDropDestroyedEntries()
    {
        var e = Make<Extension>("E");
        var a = Make<Counter>("A");
        var b = Make<Counter>("B");
        var l = new List<Counter> { Make<Counter>("X"), a, Make<Counter>("Y"), Make<Counter>("Z"), b };
        Object.Destroy(l[0].gameObject);
        Object.Destroy(l[2].gameObject);
        Object.Destroy(l[3].gameObject);
        // This frame completes the destruction of X, Y and Z, so the chained helpers keep only a
        // and b, each called once per stage.
        Engine.Frame();
        l = e.TickList(e.InitList(e.WakefulList(l)));
        Assert.Equal(new[] { a, b }, l);
        Assert.Equal(3, a.calls);
        Assert.Equal(3, b.calls);
    }

    [Fact]
    public void PostProcessingDefaults()
    {
        var grading = ColorGradingModel.Settings.defaultSettings;
        Assert.True(grading.channelMixer.red == Vector3.right && grading.channelMixer.green == Vector3.up && grading.channelMixer.blue == Vector3.forward);
        Assert.Equal(ColorGradingModel.ColorWheelMode.Log, grading.colorWheels.mode);
        Assert.True(grading.colorWheels.log.slope == Color.clear && grading.colorWheels.linear.gain == Color.clear);
        var v = VignetteModel.Settings.defaultSettings;
        Assert.Equal(VignetteModel.Mode.Classic, v.mode);
        Assert.True(v.color == Color.black && v.center == new Vector2(0.5f, 0.5f));
        Assert.Equal(new[] { 0.45f, 0.2f, 1f, 1f }, new[] { v.intensity, v.smoothness, v.roundness, v.opacity });
        Assert.False(v.rounded);
        Assert.Null(v.mask);
    }
}
