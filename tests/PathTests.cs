/*
 * Builds paths from flat lists of x and z values and checks the path follower, the placer and the
 * spawner that use them. Follower connects a PathCreator, whose path comes from a
 * GeneratePathExample on the same object, to a PathFollower and activates both; the other tests
 * assign a BezierPath directly. The expected positions all match a follower at its default speed
 * covering 0.1 units per step. Several positions are compared through Vector3.ToString, so they
 * match at its printed precision rather than exactly.
 */
using System.Linq;
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using Xunit;

public class PathTests : HostTest
{
    /// <summary>
    /// The numbers are read as x,z pairs on the y=0 plane, so Points(0, 0, 10, 0) gives (0,0,0) and
    /// (10,0,0); a trailing odd value is dropped by the integer halving.
    /// </summary>
    static Transform[] Points(params float[] xz) =>
        Enumerable.Range(0, xz.Length / 2).Select(i => new GameObject("Point") { transform = { position = new Vector3(xz[2 * i], 0, xz[2 * i + 1]) } }.transform).ToArray();

    /// <summary>
    /// The creator is passed to On before the follower, so the creator is activated first.
    /// </summary>
    static PathFollower Follower(EndOfPathInstruction end, bool closed, params float[] xz)
    {
        var creator = Add<PathCreator>();
        var generator = creator.gameObject.AddComponent<GeneratePathExample>();
        generator.waypoints = Points(xz);
        generator.closedLoop = closed;
        var f = Add<PathFollower>();
        f.pathCreator = creator;
        f.endOfPathInstruction = end;
        On(creator, f);
        return f;
    }

    [Fact]
    public void P1_FollowerLoopsReversesOrStopsAtTheEndOfAnOpenPath()
    {
        // On the 10-unit line, the three expected x values all match 12 units of travel in 120
        // steps: Loop wraps round to 2, Reverse turns at 10 and comes back to 8, and Stop holds at
        // 10.
        foreach (var (end, x) in new[] { (EndOfPathInstruction.Loop, 2f), (EndOfPathInstruction.Reverse, 8f), (EndOfPathInstruction.Stop, 10f) })
        {
            StandIn.Reset();
            var f = Follower(end, false, 0, 0, 10, 0);
            StandIn.Run(120);
            Assert.Equal(x, f.transform.position.x, 2);
            // The yaw reads 90 degrees in all three cases, Reverse included.
            Assert.Equal(90, f.transform.eulerAngles.y, 2);
        }
    }

    [Fact]
    public void P1_ClosedPathGoesThroughEveryWaypointAndBack()
    {
        var f = Follower(EndOfPathInstruction.Loop, true, 0, 0, 10, 0, 10, 10, 0, 10);
        // Speed is zero for the first step, so no distance is covered before path.length is read
        // and used as the speed.
        f.speed = 0;
        StandIn.Step();
        f.speed = f.pathCreator.path.length;
        // With speed equal to the path length, 25 steps reach (10,0,10), the corner opposite the
        // start, and 50 steps return to the origin, so a full lap of the square takes 50 steps.
        StandIn.Run(25);
        Assert.Equal(0, (f.transform.position - new Vector3(10, 0, 10)).magnitude, 1);
        StandIn.Run(25);
        Assert.Equal(0, f.transform.position.magnitude, 1);
    }

    [Fact]
    public void P1_FollowerIsReplacedOnTheNearestPointWhenThePathChanges()
    {
        var f = Follower(EndOfPathInstruction.Loop, false, 0, 0, 10, 0);
        StandIn.Run(50);
        // After 50 steps the follower is at x 5 on the old line. The new line runs at z 3, so the
        // nearest point is (5,0,3), and the next step adds 0.1 to give 5.1.
        f.pathCreator.bezierPath = new BezierPath(Points(-5, 3, 10, 3), false, PathSpace.xyz);
        StandIn.Step();
        Assert.Equal(new Vector3(5.1f, 0, 3).ToString(), f.transform.position.ToString());
    }

    [Fact]
    public void P2_PlacerPutsACopyEverySpacingAndReplacesTheLastSet()
    {
        var creator = Add<PathCreator>();
        creator.bezierPath = new BezierPath(Points(0, 0, 10, 0), false, PathSpace.xyz);
        var placer = creator.gameObject.AddComponent<PathPlacer>();
        placer.pathCreator = creator;
        placer.prefab = new GameObject("Post");
        placer.holder = new GameObject("Holder");
        On(creator);
        Transform holder = placer.holder.transform;
        // Adding 0.01 before flooring makes a position such as 2.999 read as 3, so each child
        // reports a whole-number x.
        float[] Xs() => Enumerable.Range(0, holder.childCount).Select(i => Mathf.FloorToInt(holder.GetChild(i).position.x + 0.01f) * 1f).ToArray();
        placer.TriggerUpdate();
        // On the 10-unit line the default spacing gives copies at 0, 3, 6 and 9.
        Assert.Equal(new[] { 0f, 3, 6, 9 }, Xs());
        placer.spacing = 4;
        placer.TriggerUpdate();
        // Only 0, 4 and 8 remain under the holder, so the earlier set of copies is removed rather
        // than added to.
        Assert.Equal(new[] { 0f, 4, 8 }, Xs());
        // A spacing of zero is raised to 0.1, and the second copy then sits at x 0.1.
        placer.spacing = 0;
        placer.TriggerUpdate();
        Assert.Equal(0.1f, placer.spacing);
        Assert.Equal(0.1f, holder.GetChild(1).position.x, 3);
    }

    [Fact]
    public void P3_SpawnerPlacesAPathAndAFollowerOnItAtEachPoint()
    {
        var pathPrefab = Add<PathCreator>();
        pathPrefab.bezierPath = new BezierPath(Points(0, 0, 10, 0), false, PathSpace.xyz);
        var followerPrefab = Add<PathFollower>();
        var spawner = Add<PathSpawner>();
        spawner.pathPrefab = pathPrefab;
        spawner.followerPrefab = followerPrefab;
        spawner.spawnPoints = Points(0, 100, 50, 0);
        // The turn of 90 degrees about y maps the path's local +x onto world -z.
        spawner.spawnPoints[1].eulerAngles = new Vector3(0, 90, 0);
        On(pathPrefab, followerPrefab, spawner);
        // After 51 steps each follower is halfway along its 10-unit path. Five units along +x from
        // (0,0,100) gives (5,0,100), and five units along -z from (50,0,0) gives (50,0,-5).
        StandIn.Run(51);
        // Followers are found among all live objects, with the prefab left out, and each must use
        // the path spawned as the first child of its own spawn point.
        var followers = StandIn.objects.Select(g => g.GetComponent<PathFollower>()).Where(f => f != null && f != followerPrefab).ToList();
        Assert.Equal(2, followers.Count);
        for (int i = 0; i < 2; i++)
            Assert.Same(spawner.spawnPoints[i].GetChild(0).GetComponent<PathCreator>(), followers[i].pathCreator);
        Assert.Equal(new Vector3(5, 0, 100).ToString(), followers[0].transform.position.ToString());
        Assert.Equal(new Vector3(50, 0, -5).ToString(), followers[1].transform.position.ToString());
    }
}
