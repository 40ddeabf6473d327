using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : HostTest
{
    static PlayerMovement Player()
    {
        var p = Add<PlayerMovement>("Player");
        p.gameObject.AddComponent<Rigidbody>();
        p.gameObject.AddComponent<Collider>();
        p.cam = new GameObject("Camera").transform;
        p.trail = p.gameObject.AddComponent<TrailRenderer>();
        p.body = p.gameObject.AddComponent<MeshRenderer>();
        p.hedgehog = new GameObject("Hedgehog");
        p.werehog = new GameObject("Werehog");
        p.skateboard = new GameObject("Skateboard");
        p.ray = new Vector2(0.1f, 0.1f);
        p.runningSpeed = 10; p.maxSpeed = 20; p.boostSpeed = 30;
        p.acceleration = 1; p.deceleration = 0.5f; p.rotSpd = 10; p.spinSpeed = 10;
        p.baseJump = 10; p.jumpAmount = 0.5f; p.jumpTime = 0.2f; p.coyoteTime = 0.1f;
        p.baseSpindash = 20; p.spinDashAccel = 1; p.spindashTime = 0.5f;
        p.Homing = Add<Homing>();
        p.SpinAttack = Add<Attack>(); p.StompAttack = Add<Attack>(); p.BoostAttack = Add<Attack>();
        On(p, p.Homing);
        return p;
    }

    static Rings RingsHud()
    {
        var r = Add<Rings>();
        r.gameObject.AddComponent<Text>();
        On(r);
        return r;
    }

    static Collider Touch(string tag) => Add<Collider>(tag);

    static Collider Body(PlayerMovement p) => p.GetComponent<Collider>();

    [Fact]
    public void L1_StickBuildsSpeedAndTurnsTowardTheCameraRelativeDirection()
    {
        var p = Player();
        p.cam.eulerAngles = new Vector3(0, 90, 0);
        p.OnMove(Performed(new Vector2(0, 1)));
        StandIn.Run(50);
        Assert.Equal(10 + p.currentSpeed + p.boostingSpeed + p.momentumSpeed, p.fullSpeed, 3);
        Assert.True(p.fullSpeed > 20);
        Assert.InRange(p.transform.eulerAngles.y, 85, 95);
        Assert.True(p.transform.position.x > 5);
    }

    [Fact]
    public void SpeedStaysBetweenZeroAndItsCeiling()
    {
        var p = Player();
        StandIn.Step();
        p.currentSpeed = 500;
        p.OnMove(Performed(new Vector2(1, 0)));
        StandIn.Step();
        Assert.Equal(80, p.fullSpeed);
        p.OnMove(Performed(Vector2.zero));
        StandIn.Run(400);
        Assert.Equal(0, p.fullSpeed);
    }

    static float Peak(PlayerMovement p, bool hold)
    {
        p.OnJump(Performed());
        if (!hold) p.OnJump(Canceled);
        float peak = 0;
        for (int i = 0; i < 200; i++) { StandIn.Step(); peak = Mathf.Max(peak, p.transform.position.y); }
        return peak;
    }

    [Fact]
    public void L2_HeldJumpRisesHigherAndThereIsNoSecondJumpInTheAir()
    {
        var p = Player();
        StandIn.Step();
        float tap = Peak(p, false), held = Peak(p, true);
        Assert.True(tap > 3 && held > tap + 1, $"{tap} {held}");
        p.OnJump(Performed());
        StandIn.Run(5);
        float vy = p.rb.velocity.y;
        p.OnJump(Performed());
        Assert.True(p.rb.velocity.y <= vy);
    }

    [Fact]
    public void CoyoteTimeAllowsAJumpJustAfterLeavingTheGround()
    {
        var p = Player();
        StandIn.Step();
        p.transform.position = new Vector3(0, 20, 0);
        StandIn.Run(10);
        p.OnJump(Performed());
        Assert.False(p.isJumping);
        p.transform.position = Vector3.zero;
        StandIn.Step();
        p.transform.position = new Vector3(0, 20, 0);
        p.Homing.gameObject.SendMessage("OnTriggerEnter", Touch("Enemy"));
        StandIn.Run(3);
        p.OnJump(Performed());
        Assert.True(p.isJumping);
        Assert.Single(p.Homing.homeable);
    }

    [Fact]
    public void L3_HomingHitsTheFirstTargetThenAirDashesWithNone()
    {
        var p = Player();
        var rings = RingsHud();
        Collider enemy = Touch("Enemy"), box = Touch("Box"), gone = Touch("Box");
        enemy.transform.position = new Vector3(5, 3, 0);
        box.transform.position = new Vector3(0, 3, 0);
        foreach (var c in new[] { enemy, box, gone }) p.Homing.gameObject.SendMessage("OnTriggerEnter", c);
        p.Homing.gameObject.SendMessage("OnTriggerExit", gone);
        StandIn.Step();
        p.OnJump(Performed());
        StandIn.Run(5);
        p.OnJump(Performed());
        Assert.Equal(5, p.transform.position.x, 3);
        Assert.Equal(1, p.darkness);
        Assert.False(enemy.gameObject.activeSelf);
        p.OnJump(Performed());
        Assert.Equal("Rings: 5", rings.display.text);
        Assert.Empty(p.Homing.homeable);
        float speed = p.currentSpeed;
        p.OnJump(Performed());
        Assert.Equal(speed + 45, p.currentSpeed);
        StandIn.Step();
        Assert.False(p.grounded || p.canHome);
    }

    [Fact]
    public void L4_BoostRisesWithTrailAndHitboxAndTheBrawlerGains54APress()
    {
        var p = Player();
        StandIn.Step();
        p.OnBoost(Performed());
        StandIn.Run(12);
        Assert.Equal(30, p.boostingSpeed, 3);
        Assert.True(p.trail.enabled && p.BoostAttack.gameObject.activeSelf);
        p.OnBoost(Canceled);
        Assert.False(p.trail.enabled || p.BoostAttack.gameObject.activeSelf);
        p.darkness = 1;
        p.OnWerehog();
        float speed = p.currentSpeed;
        p.OnBoost(Performed());
        Assert.Equal(speed + 54, p.currentSpeed);
    }

    [Fact]
    public void L5_SpindashChargesAndReleasesAndStompLastsUntilLanding()
    {
        var p = Player();
        StandIn.Step();
        p.OnSpindash(Performed());
        StandIn.Run(10);
        Assert.True(p.spindashPrepping);
        Assert.Equal(30, p.spindashingSpeed, 3);
        float speed = p.currentSpeed;
        p.OnSpindash(Canceled);
        Assert.False(p.spindashPrepping);
        Assert.Equal(speed + 30, p.currentSpeed, 3);
        p.OnJump(Performed());
        StandIn.Run(5);
        p.OnSpindash(Performed());
        Assert.True(p.StompAttack.gameObject.activeSelf);
        Assert.Equal(0, p.currentSpeed);
        StandIn.Run(5);
        Assert.True(p.grounded);
        Assert.False(p.StompAttack.gameObject.activeSelf);
    }

    [Fact]
    public void L6_BrawlerFormNeedsDarknessAndSpinsCostFive()
    {
        var p = Player();
        StandIn.Step();
        p.OnWerehog();
        Assert.True(p.running);
        p.Homing.gameObject.SendMessage("OnTriggerEnter", Touch("Enemy"));
        p.darkness = 6;
        p.OnWerehog();
        Assert.False(p.running || p.hedgehog.activeSelf || p.Homing.gameObject.activeSelf);
        Assert.True(p.werehog.activeSelf);
        Assert.Empty(p.Homing.homeable);
        p.OnSpindash(Performed());
        Assert.Equal(1, p.darkness);
        Assert.True(p.SpinAttack.gameObject.activeSelf);
        StandIn.Run(30);
        Assert.False(p.SpinAttack.gameObject.activeSelf || p.running);
        p.OnSpindash(Performed());
        StandIn.Run(30);
        Assert.Equal(0, p.darkness);
        Assert.True(p.running && p.hedgehog.activeSelf);
        Assert.False(p.werehog.activeSelf);
    }

    [Fact]
    public void L7_SkateboardHopsAndBuildsItsOwnSpeed()
    {
        var p = Player();
        StandIn.Step();
        p.OnSkateboard();
        Assert.True(p.skating && p.skateboard.activeSelf);
        Assert.Equal(12.5f, p.rb.velocity.y, 3);
        StandIn.Run(20);
        Assert.Equal(20, p.currentSpeed, 3);
        Assert.Equal(20, p.fullSpeed, 3);
        p.OnSkateboard();
        Assert.False(p.skating || p.skateboard.activeSelf);
    }

    [Fact]
    public void L8_AttackDefeatsEnemiesAndBreaksBoxes()
    {
        var p = Player();
        var rings = RingsHud();
        Collider enemy = Touch("Enemy"), box = Touch("Box");
        On(enemy, box, p.SpinAttack);
        StandIn.Step();
        p.SpinAttack.gameObject.SendMessage("OnTriggerEnter", enemy);
        p.SpinAttack.gameObject.SendMessage("OnTriggerEnter", box);
        Assert.Equal(1, p.darkness);
        Assert.Equal("Rings: 5", rings.display.text);
        Assert.False(enemy.gameObject.activeSelf || box.gameObject.activeSelf);
    }

    [Fact]
    public void L9_RingsAreCollectedAndLostOnContactAndLosingTheLastReloads()
    {
        var p = Player();
        var rings = RingsHud();
        var job = Add<RingsJob>();
        var ring = Add<RingsComponent>();
        ring.addition = 3;
        var enemy = Add<Enemy>();
        enemy.causeDamage = true;
        enemy.dmg = 2;
        On(job, ring, enemy);
        StandIn.Step();
        ring.gameObject.SendMessage("OnTriggerEnter", Body(p));
        Assert.Equal("Rings: 3", rings.display.text);
        Assert.False(ring.gameObject.activeSelf);
        enemy.gameObject.SendMessage("OnTriggerEnter", Body(p));
        Assert.Equal("Rings: 1", rings.display.text);
        Assert.Equal(27, p.rb.velocity.y, 3);
        enemy.gameObject.SendMessage("OnTriggerEnter", Touch("Untagged"));
        Assert.Equal(1, rings.rings);
        Assert.Equal(-1, LoadedOnStep());
        enemy.gameObject.SendMessage("OnTriggerEnter", Body(p));
        Assert.Equal(0, rings.rings);
        Assert.Equal(0, LoadedOnStep());
    }

    [Fact]
    public void L10_MoonsAddDarknessShownOnTheMeter()
    {
        var p = Player();
        p.maxDarkness = 10;
        var job = Add<RingsJob>();
        var moon = Add<MoonComponent>();
        moon.addition = 4;
        var meter = Add<MoonMeter>();
        meter.gameObject.AddComponent<Slider>();
        On(job, moon, meter);
        StandIn.Step();
        moon.gameObject.SendMessage("OnTriggerEnter", Body(p));
        StandIn.Step();
        Assert.Equal(4, p.darkness);
        Assert.Equal(0.4f, meter.meter.value, 3);
        Assert.False(moon.gameObject.activeSelf);
    }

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

    [Fact]
    public void L12_GoalRingSavesRingsAndDarknessForTheNextLevel()
    {
        var p = Player();
        var rings = RingsHud();
        var job = Add<RingsJob>();
        var goal = Add<GoalRing>();
        On(job, goal);
        StandIn.Step();
        rings.rings = 7;
        p.darkness = 2;
        SceneManager.sceneLoaded += (scene, mode) => { Player(); RingsHud(); };
        goal.gameObject.SendMessage("OnTriggerEnter", Body(p));
        StandIn.Run(2);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(rings, Rings.Instance);
        Assert.Equal(7, Rings.Instance.rings);
        Assert.Equal(2, PlayerMovement.Instance.darkness);
    }

    [Fact]
    public void L13_DeathBoxReloadsOnlyForThePlayer()
    {
        var box = Add<DeathBox>();
        On(box);
        box.gameObject.SendMessage("OnTriggerEnter", Touch("Enemy"));
        Assert.Equal(-1, LoadedOnStep());
        box.gameObject.SendMessage("OnTriggerEnter", Touch("Player"));
        Assert.Equal(0, LoadedOnStep());
    }

    [Fact]
    public void L14_EnemyWandersToAPointRoundItsStartAndIdles()
    {
        var ai = Add<EnemyAI>();
        ai.gameObject.AddComponent<NavMeshAgent>();
        ai.idleTime = 0.1f;
        ai.agentSpeed = 5;
        ai.maxDistance = 0.01f;
        ai.transform.position = new Vector3(10, 0, 10);
        On(ai);
        StandIn.Run(7);
        Assert.Equal(EnemyAI.States.Walking, ai.state);
        Vector3 target = ai.targetPosition;
        Assert.InRange(target.x, 1, 19);
        Assert.InRange(target.z, 1, 19);
        ai.idleTime = 100;
        StandIn.Run(200);
        Assert.Equal(EnemyAI.States.Idle, ai.state);
        Assert.InRange((ai.transform.position - target).magnitude, 0, ai.maxDistance);
        Assert.Equal(0, ai.agent.speed);
    }

    [Fact]
    public void L15_MapCameraAndMarkerStayAboveTheirTargets()
    {
        var p = Player();
        var cam = Add<MapCamera>();
        var marker = Add<MapMarker>();
        marker.target = p.transform;
        marker.rotate = true;
        On(cam, marker);
        p.transform.position = new Vector3(3, 0, 4);
        p.transform.eulerAngles = new Vector3(0, 30, 0);
        StandIn.Step();
        Vector3 at = p.transform.position;
        Assert.Equal(new Vector3(at.x, 153, at.z).ToString(), cam.transform.position.ToString());
        Assert.Equal(new Vector3(at.x, 107, at.z).ToString(), marker.transform.position.ToString());
        Assert.Equal(new Vector3(90, 30, 0).ToString(), marker.transform.eulerAngles.ToString());
    }

    [Fact]
    public void L16_NeedleSweepsWithSpeedAndShowsTheChargeWhilePrepping()
    {
        var p = Player();
        var meter = Add<Speedometer>();
        meter.needle = new GameObject("Needle").transform;
        meter.player = p;
        meter.ZERO_SPEED_ROTATION = 30;
        meter.MAX_SPEED_ROTATION = 210;
        On(meter);
        p.OnMove(Performed(new Vector2(0, 1)));
        StandIn.Run(10);
        Assert.Equal(30 + 180 * p.fullSpeed / 80, meter.needle.eulerAngles.z, 2);
        p.OnSpindash(Performed());
        StandIn.Run(3);
        Assert.True(p.tempSpeed > 0);
        Assert.Equal(30 + 180 * p.tempSpeed / 80, meter.needle.eulerAngles.z, 2);
    }

    [Fact]
    public void L17_BossFiresPooledBulletsThatSlowAndExpire()
    {
        var prefab = Add<Bullet_Movement>();
        prefab.killTime = 0.1f;
        var pools = Add<Bullet_Pools>();
        pools.pools.Add(new Bullet_Pools.Pool { tag = "Daddy", prefab = prefab, size = 30 });
        var boss = Add<Boss>();
        On(pools, boss);
        StandIn.Step();
        var shots = pools.BulletDictionary["Daddy"].Where(b => b.gameObject.activeSelf).ToList();
        Assert.Equal(3, shots.Count);
        StandIn.Run(3);
        Assert.True(shots[0].speed < 15);
        Assert.True(shots[0].transform.position.magnitude > 0.5f);
        StandIn.Run(4);
        Assert.DoesNotContain(shots, s => s.gameObject.activeSelf);
    }
}
