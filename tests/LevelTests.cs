using UnityEngine;
using Xunit;

public class LevelTests : HostTest
{
    [Fact]
    public void L11_RingsSpinAboutYThroughTheJob()
    {
        var job = Add<RingsJob>();
        job.speed = 90;
        var ring = Add<RingsComponent>();
        var moon = Add<MoonComponent>();
        var goal = Add<GoalRing>();
        On(job, ring, moon, goal);
        StandIn.Run(10);
        Assert.Equal(3, job.rings.Count);
        Assert.Equal(18, goal.transform.eulerAngles.y, 2);
    }
}
