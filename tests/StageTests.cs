/*
 * Exercises the ship, its bombs and damage handling, the enemies, the bullet pool and its spawn
 * calls, the emitters, the boss stage and the on-screen counters. Pooler, Ship, Foe and Archetype
 * assemble the shared pieces. Most tests then drive collisions by sending OnTriggerEnter2D,
 * OnTriggerStay2D or OnTriggerExit2D with a collider from Touch, whose tag picks the reaction.
 * Time is advanced in steps with StandIn.Run or in seconds with RunSeconds. PlayerPrefs key in
 * selects whether hits count deaths or cost lives.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StageTests : HostTest
{
    /// <summary>
    /// The bullet prefab carries both a circle and a capsule collider because the spawn calls
    /// switch between them. A single item pool tagged life, of size 1, is the only item SpawnItem
    /// can return here.
    /// </summary>
    static BulletPooler Pooler(int size = 20, bool useRB = true)
    {
        var pool = Add<BulletPooler>();
        var bullet = Add<BulletInstance>("bullet");
        bullet.useRB = useRB;
        bullet.gameObject.AddComponent<Rigidbody2D>();
        bullet.gameObject.AddComponent<SpriteRenderer>();
        bullet.gameObject.AddComponent<CircleCollider2D>();
        bullet.gameObject.AddComponent<CapsuleCollider2D>();
        pool.bullets = new BulletPooler.Pool { prefab = bullet.gameObject, size = size };
        var shot = Add<PlayerBullet>();
        shot.rb = shot.gameObject.AddComponent<Rigidbody2D>();
        pool.playerBullets = new BulletPooler.Pool { prefab = shot.gameObject, size = size };
        var item = Add<SpriteRenderer>();
        pool.items = new[] { new BulletPooler.Pool { tag = "life", prefab = item.gameObject, size = 1 } };
        On(pool);
        return pool;
    }

    static DesktopPlayer Ship()
    {
        var p = Add<DesktopPlayer>("Player");
        p.gameObject.AddComponent<Rigidbody2D>();
        p.gameObject.AddComponent<CircleCollider2D>();
        p.gameObject.AddComponent<Animator>();
        var damage = p.gameObject.AddComponent<Damage>();
        damage.effect = p.gameObject.AddComponent<ParticleSystem>();
        damage.ded = new GameObject("Dead");
        damage.ded.SetActive(false);
        p.hitbox = new GameObject("Hitbox");
        // speed 5 and focus 2 are the x velocities B1 expects when moving right unfocused and
        // focused, and bulSpd 10 is the upward shot speed it checks.
        p.speed = 5; p.focus = 2; p.dmg = 1; p.focusDmg = 2; p.bulSpd = 10;
        On(p);
        return p;
    }

    static EnemyClass Foe(float health, float multiplier = 1)
    {
        var e = Add<EnemyClass>("enemy");
        e.gameObject.AddComponent<CircleCollider2D>();
        // All three health values start equal; EnemyDamage lowers healthSpell afterwards to give
        // the threshold room.
        e.health = e.healthMx = e.healthSpell = health;
        e.attackMultiplier = multiplier;
        return e;
    }

    /// <summary>
    /// The tag of the returned collider chooses the reaction under test: bullet, destroy, bomb or
    /// Finish in the tests below.
    /// </summary>
    static Collider2D Touch(string tag) => Add<CircleCollider2D>(tag);

    static BulletPrefab Archetype()
    {
        var arch = ScriptableObject.CreateInstance<BulletPrefab>();
        // Two sprites make index 1 distinguishable from index 0. Size (2,3) with capsule set shows
        // up as a capsule collider height of 3.
        arch.bullets = new[] { new Sprite(), new Sprite() };
        arch.size = new Vector2(2, 3);
        arch.capsule = true;
        return arch;
    }

    [Fact]
    public void B1_ShipMovesFocusesAndFiresSpreadsEveryFifthStep()
    {
        var pool = Pooler();
        var p = Ship();
        p.OnMove(Performed(new Vector2(1, 0)));
        p.OnFire(Performed());
        // Moving right with fire held, one step releases a volley of five shots. The lower bound
        // of 9.9 on their upward speed allows for a slight sideways spread.
        StandIn.Step();
        var shots = pool.playerPool.Where(b => b.activeSelf).ToList();
        Assert.Equal(5, shots.Count);
        // Each pooled player shot keeps its rb field pointing at its own body.
        Assert.All(shots, b => Assert.Same(b.GetComponent<Rigidbody2D>(), b.GetComponent<PlayerBullet>().rb));
        Assert.All(shots, b => Assert.InRange(b.GetComponent<Rigidbody2D>().velocity.y, 9.9f, 10));
        Assert.Equal(5, p.rb.velocity.x);
        Assert.False(p.hitbox.activeSelf);
        // shots[2] is checked for having risen past 0.7, so the pooled bodies keep their velocity
        // between steps.
        StandIn.Run(4);
        Assert.True(shots[2].transform.position.y > 0.7f);
        p.OnFocus(Performed());
        StandIn.Run(5);
        // Five focused steps bring the count from 5 to 8, which matches one more volley of three.
        // Focused movement drops to 2 and shows the hitbox.
        Assert.Equal(8, pool.playerPool.Count(b => b.activeSelf));
        Assert.Equal(2, p.rb.velocity.x);
        Assert.True(p.hitbox.activeSelf);
        // While the ship's Damage is invincible, no further shots appear and the count stays at 8.
        p.invi.invic = true;
        StandIn.Run(5);
        Assert.Equal(8, pool.playerPool.Count(b => b.activeSelf));
    }

    [Fact]
    public void B2_PlayerBulletsDamageEnemiesAndVanish()
    {
        var pool = Pooler();
        var enemy = Foe(10, 0.5f);
        StandIn.Step();
        var shot = pool.PlayerBullet(Vector2.zero, Quaternion.identity, 4, 10);
        shot.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
        // The argument 4 at multiplier 0.5 removes 2 from 10, which leaves 8, and the shot returns
        // to the pool.
        Assert.Equal(8, enemy.health);
        Assert.False(shot.activeSelf);
        shot = pool.PlayerBullet(Vector2.zero, Quaternion.identity, 4, 10);
        // A contact tagged destroy only removes the shot, and the enemy's health stays at 8.
        shot.SendMessage("OnTriggerEnter2D", Touch("destroy"));
        Assert.False(shot.activeSelf);
        Assert.Equal(8, enemy.health);
    }

    [Fact]
    public void EnemyDamageFollowsMultiplierSpellThresholdAndFloor()
    {
        var e = Foe(10, 2);
        e.healthSpell = 5;
        // Multiplier 2 doubles each hit: Damage(2) takes 4, going from 10 to 6. That is still
        // above healthSpell 5, so healthSpell does not change.
        e.Damage(2);
        Assert.Equal((6f, 5f), (e.health, e.healthSpell));
        // Damage(1) takes 2 to reach 4, below healthSpell, which drops to match.
        e.Damage(1);
        Assert.Equal((4f, 4f), (e.health, e.healthSpell));
        e.attackMultiplier = 0;
        // A zero multiplier makes any hit harmless; at multiplier 1, a hit of 100 stops at 0
        // rather than going negative.
        e.Damage(100);
        Assert.Equal(4, e.health);
        e.attackMultiplier = 1;
        e.Damage(100);
        Assert.Equal(0, e.health);
    }

    [Fact]
    public void B3_HitsCountDeathsOrCostLivesFromTheStoredModeAndInvincibilityIgnoresThem()
    {
        // Each mode starts from a reset, with the mode stored before Ship builds the Damage
        // component.
        foreach (int mode in new[] { 0, 1 })
        {
            StandIn.Reset();
            PlayerPrefs.SetInt("in", mode);
            var damage = Ship().GetComponent<Damage>();
            var ui = Add<DeathUI>();
            ui.gameObject.AddComponent<Text>();
            ui.data = damage;
            On(ui);
            StandIn.Step();
            var bullet = Touch("bullet");
            for (int hit = 0; hit < 3; hit++)
            {
                // Two hits in the same step cost only one death or life, because the first makes
                // the ship invincible; the three particle plays over three rounds confirm one hit
                // per round.
                damage.gameObject.SendMessage("OnTriggerEnter2D", bullet);
                damage.gameObject.SendMessage("OnTriggerEnter2D", bullet);
                // At time scale 0, 150 steps pass without ending the invincibility, so its timer
                // runs on scaled time.
                Time.timeScale = 0;
                StandIn.Run(150);
                Time.timeScale = 1;
                Assert.True(damage.invic);
                // The dead object is still hidden 74 steps in. In lives mode it appears within the
                // final 56 steps of the third round, when the count reaches -1, which implies a
                // start of 2.
                StandIn.Run(74);
                Assert.False(damage.ded.activeSelf);
                StandIn.Run(56);
            }
            Assert.Equal(mode == 0 ? "Deaths: 3" : "Lives: -1", ui.ui.text);
            Assert.Equal(mode == 1, damage.ded.activeSelf);
            Assert.Equal(3, damage.effect.plays);
        }
    }

    [Fact]
    public void B4_BombFansOutProtectsForThreeSecondsAndDamagesOnStay()
    {
        var p = Ship();
        var bomb = p.gameObject.AddComponent<PlayerBomb>();
        bomb.bombObjects = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var b = Add<TestBomb>();
            b.gameObject.AddComponent<Rigidbody2D>();
            b.speed = 5; b.ang = 2; b.dmg = 1; b.rte = 0.1f;
            bomb.bombObjects[i] = b.gameObject;
        }
        p.transform.position = new Vector3(1, 2, 0);
        StandIn.Step();
        // The first bomb places all three objects at the ship's (1,2) and fans them out so the
        // third points at 40 degrees. It also makes the ship invincible, so a bullet contact adds
        // no death.
        bomb.OnBomb(Performed());
        Assert.All(bomb.bombObjects, b => Assert.True(b.activeSelf && b.transform.position.x == 1 && b.transform.position.y == 2));
        Assert.Equal(40, bomb.bombObjects[2].transform.eulerAngles.z, 2);
        Assert.True(p.invi.invic);
        p.invi.gameObject.SendMessage("OnTriggerEnter2D", Touch("bullet"));
        Assert.Equal(0, p.invi.deaths);
        // A second bomb during the cooldown does not bring back a deactivated object.
        bomb.bombObjects[0].SetActive(false);
        bomb.OnBomb(Performed());
        Assert.False(bomb.bombObjects[0].activeSelf);
        var enemy = Foe(10);
        // Ten steps of contact cost the enemy only 1 health. Over those steps the third object
        // turns from 40 to 60 degrees, 2 per step, while moving along its up vector at speed 5.
        for (int i = 0; i < 10; i++)
        {
            bomb.bombObjects[1].SendMessage("OnTriggerStay2D", enemy.GetComponent<Collider2D>());
            StandIn.Step();
        }
        Assert.Equal(9, enemy.health);
        Assert.Equal(60, bomb.bombObjects[2].transform.eulerAngles.z, 2);
        Assert.Equal(bomb.bombObjects[2].transform.up.x * 5, bomb.bombObjects[2].GetComponent<Rigidbody2D>().velocity.x, 3);
        // Invincibility ends within three seconds of the bomb, but a bomb right after that is
        // still refused; half a second later it fires.
        StandIn.RunSeconds(2.9f);
        Assert.False(p.invi.invic);
        bomb.OnBomb(Performed());
        Assert.False(bomb.bombObjects[0].activeSelf);
        StandIn.RunSeconds(0.5f);
        bomb.OnBomb(Performed());
        Assert.True(bomb.bombObjects[0].activeSelf);
    }

    [Fact]
    public void B5_SpawnCallsSetTheBulletAndTheRingReusesTheOldest()
    {
        var pool = Pooler(3);
        var arch = Archetype();
        var sprite = new Sprite();
        StandIn.Step();
        // Angle 90 turns the bullet, so speed 3 along its up vector becomes x velocity -3, and the
        // x of 0.4 becomes the circle radius.
        var a = pool.SpawnBullet(new Vector2(1, 2), 90, 3, sprite, new Vector2(0.4f, 0), false);
        Assert.Equal(new Vector3(1, 2, 0).ToString(), a.transform.position.ToString());
        Assert.Equal(90, a.transform.eulerAngles.z, 2);
        Assert.Same(sprite, a.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(0.4f, a.GetComponent<CircleCollider2D>().radius);
        Assert.Equal(-3, a.GetComponent<Rigidbody2D>().velocity.x, 3);
        var b = pool.SpawnBullet2(Vector2.zero, Quaternion.Euler(0, 0, 45), 2, sprite, Vector2.one, false);
        Assert.Equal(45, b.transform.eulerAngles.z, 2);
        // Archetype spawns take the sprite at the given index and the capsule size, with height 3.
        var c = pool.SpawnBulletA(Vector2.zero, 180, 1, arch, 1);
        Assert.Same(arch.bullets[1], c.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(3, c.GetComponent<CapsuleCollider2D>().size.y);
        Assert.Equal(180, c.transform.eulerAngles.z, 2);
        // With a ring of three, the fourth spawn reuses a, the oldest bullet. It gets speed 7 and
        // a disabled circle because the archetype uses a capsule, and the active count stays at 3.
        var d = pool.SpawnBullet2A(Vector2.zero, Quaternion.identity, 7, arch, 0);
        Assert.Same(a, d);
        Assert.Equal(7, d.GetComponent<BulletInstance>().speed);
        Assert.False(d.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(3, pool.activeBullets.Count);
        // Console output is captured around the unknown tag so the missing-item message can be
        // checked, then the original writer is put back.
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        Assert.Null(pool.SpawnItem(Vector2.zero, "nope"));
        Console.SetOut(console);
        Assert.Contains("nope does not exist", log.ToString());
        Assert.True(pool.SpawnItem(Vector2.one, "life").activeSelf);
        // Deleting one bullet takes it off activeBullets, and ClearBullets then deactivates every
        // pooled bullet.
        pool.DeleteBullet(b);
        Assert.False(b.activeSelf);
        Assert.Equal(2, pool.activeBullets.Count);
        pool.ClearBullets();
        Assert.DoesNotContain(pool.bulletPool, o => o.activeSelf);
    }

    [Fact]
    public void B5_WallsAndContactsReturnBulletsAndTheJobMovesTheRest()
    {
        // Without rigidbodies the bullets are moved by MovementJob. One step at speed 5 moves 0.1:
        // up at angle 0, and toward -x at angle 90.
        var pool = Pooler(3, useRB: false);
        var mover = Add<MovementJob>();
        var wall = Add<Wall>();
        On(mover, wall);
        StandIn.Step();
        var a = pool.SpawnBullet(Vector2.zero, 0, 5, null, Vector2.one, false);
        var b = pool.SpawnBullet(Vector2.zero, 90, 5, null, Vector2.one, false);
        var c = pool.SpawnBullet(Vector2.zero, 0, 5, null, Vector2.one, false);
        StandIn.Step();
        Assert.Equal(0.1f, a.transform.position.y, 4);
        Assert.Equal(-0.1f, b.transform.position.x, 4);
        // The wall reacts to a bullet's collider entering it, while the bullets react to destroy
        // and bomb contacts; all three end inactive and off activeBullets.
        wall.gameObject.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
        b.SendMessage("OnTriggerEnter2D", Touch("destroy"));
        c.SendMessage("OnTriggerEnter2D", Touch("bomb"));
        Assert.False(a.activeSelf || b.activeSelf || c.activeSelf);
        Assert.Empty(pool.activeBullets);
    }

    [Fact]
    public void B6_EmitterWritesItsDataAndFiresOnItsOffsetStep()
    {
        var pool = Pooler();
        var arch = Archetype();
        var em = Add<Emitter>();
        em.parent = em.transform;
        em.transform.eulerAngles = new Vector3(0, 0, 30);
        // Of WriteData's values, the archetype, index 1 and speed 7 show up on the bullet, and the
        // emitter's 30-degree turn is copied to the shot.
        em.WriteData(arch, 1, 4, 2, 7);
        On(em);
        // One bullet exists after three steps and a second after four more.
        StandIn.Run(3);
        var shot = Assert.Single(pool.activeBullets);
        Assert.Same(arch.bullets[1], shot.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(7, shot.GetComponent<BulletInstance>().speed);
        Assert.Equal(30, shot.transform.eulerAngles.z, 2);
        Assert.Equal(3, shot.GetComponent<CapsuleCollider2D>().size.y);
        StandIn.Run(4);
        Assert.Equal(2, pool.activeBullets.Count);
    }

    [Fact]
    public void B6_BossFightRunsItsThreeStagesAndLoadsTheNextScene()
    {
        // A pool of 100 covers the boss's emitters, and emitters and emitters2 start as one-slot
        // arrays.
        var pool = Pooler(100);
        var list = Add<pettyEnemyList>();
        var stage = Add<TestStage>();
        var boss = Add<TestEmitter>("enemy");
        var data = boss.gameObject.AddComponent<EnemyClass>();
        var em = Add<Emitter>(parent: boss.gameObject);
        var em2 = Add<Emitter>(parent: boss.gameObject);
        em.parent = em.transform; em2.parent = em2.transform;
        On(em, em2);
        boss.extraEmitters = new[] { em.gameObject }; boss.emitters = new Emitter[1];
        boss.extraEmitters2 = new[] { em2.gameObject }; boss.emitters2 = new Emitter[1];
        var ui = Add<BossUI>();
        ui.boss = data;
        ui.health = Add<Text>(); ui.step = Add<Text>(); ui.timer = Add<Text>();
        ui.heal = Add<Slider>(); ui.spel = Add<Slider>();
        boss.ui = ui.gameObject;
        boss.Spell = Add<Text>().gameObject;
        stage.boss = boss.gameObject;
        On(list, stage);
        // The boss and its UI stay hidden for 2.9 seconds and appear shortly after 3.
        StandIn.RunSeconds(2.9f);
        Assert.False(boss.gameObject.activeSelf || ui.gameObject.activeSelf);
        StandIn.RunSeconds(0.2f);
        StandIn.Run(2);
        Assert.True(ui.gameObject.activeSelf);
        // The UI opens at 100% health, a 15-second timer and stage 0 of 2.
        Assert.Equal("100% 15 0/2", $"{ui.health.text} {ui.timer.text} {ui.step.text}");
        StandIn.RunSeconds(1);
        Assert.NotEmpty(pool.activeBullets);
        Assert.Equal(5, em.space);
        // The first stage ends on its timer. After 14 more seconds health is 175, the multiplier
        // is 0 so hits do nothing, and all bullets are cleared.
        StandIn.RunSeconds(14);
        Assert.Equal(175, data.health);
        Assert.Equal(0, data.attackMultiplier);
        Assert.DoesNotContain(pool.bulletPool, o => o.activeSelf);
        StandIn.RunSeconds(3.1f);
        // The spell stage then runs at multiplier 0.25, so Damage(700) removes exactly the 175
        // that is left.
        Assert.Equal(0.25f, data.attackMultiplier);
        Assert.Equal("Advent of the Sage", boss.Spell.GetComponent<Text>().text);
        data.Damage(700);
        StandIn.Run(3);
        Assert.False(boss.Spell.activeSelf);
        // Health refills to 100% for stage 1 of 2, the bullets clear again, and the second spell's
        // timer reads 59 one second in.
        Assert.Equal("100% 1/2", $"{ui.health.text} {ui.step.text}");
        StandIn.RunSeconds(1);
        Assert.DoesNotContain(pool.bulletPool, o => o.activeSelf);
        StandIn.RunSeconds(2.1f);
        Assert.Equal("Sage's Finale ~ Requiem", boss.Spell.GetComponent<Text>().text);
        StandIn.RunSeconds(1);
        Assert.Equal("59", ui.timer.text);
        data.Damage(1300);
        int loaded = -1;
        // Scene loads are recorded with a local handler. After the final hit the UI shows 0% at
        // stage 2 of 2, and scene 1 loads between 1.4 and 1.6 seconds later.
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.buildIndex;
        StandIn.RunSeconds(1.4f);
        Assert.Equal("0% 2/2", $"{ui.health.text} {ui.step.text}");
        Assert.Equal(-1, loaded);
        StandIn.RunSeconds(0.2f);
        Assert.Equal(1, loaded);
    }

    [Fact]
    public void B7_SmallEnemiesFireMoveAndLeaveTheListAndTheFireBirdLaunches()
    {
        var pool = Pooler(50);
        var list = Add<pettyEnemyList>();
        var e = Add<TestEnemy>("enemy");
        e.gameObject.AddComponent<EnemyClass>().health = 5;
        e.gameObject.AddComponent<Rigidbody2D>();
        e.speed = 2;
        var e2 = Add<TestEnemy>("enemy");
        e2.gameObject.AddComponent<EnemyClass>().health = 5;
        e2.gameObject.AddComponent<Rigidbody2D>();
        var bird = Add<FireBirb>();
        bird.gameObject.AddComponent<Rigidbody2D>();
        bird.gameObject.AddComponent<EnemyClass>().health = 1;
        bird.speed = 4;
        bird.transform.eulerAngles = new Vector3(0, 0, 90);
        // Activation registers both enemies in order, and one step produces 22 bullets. In that
        // step e moves down at its speed 2, and the bird, turned 90 degrees, moves toward -x at
        // speed 4, about one step's travel past -0.07.
        On(list, e, e2, bird);
        StandIn.Step();
        Assert.Equal(new[] { e.gameObject, e2.gameObject }, list.enemies);
        Assert.Equal(22, pool.activeBullets.Count);
        Assert.Equal(-2, e.rb.velocity.y);
        Assert.Equal(-4, bird.rb.velocity.x, 3);
        Assert.True(bird.transform.position.x < -0.07f);
        // An enemy at zero health leaves the list on the next step; a Finish exit does not remove
        // e2 until its count is 180.
        e.data.health = 0;
        e2.gameObject.SendMessage("OnTriggerExit2D", Touch("Finish"));
        StandIn.Step();
        Assert.Equal(new[] { e2.gameObject }, list.enemies);
        e2.count = 180;
        e2.gameObject.SendMessage("OnTriggerExit2D", Touch("Finish"));
        Assert.Empty(list.enemies);
        // Half a second after leaving, no TestEnemy remains, and a bird at zero health is
        // deactivated within one step.
        StandIn.RunSeconds(0.5f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<TestEnemy>());
        bird.data.health = 0;
        StandIn.Step();
        Assert.False(bird.gameObject.activeSelf);
    }

    [Fact]
    public void B8_CounterShowsActiveOverPool()
    {
        var pool = Pooler(4);
        var hud = Add<BulletsDisplayed>();
        hud.gameObject.AddComponent<Text>();
        On(hud);
        StandIn.Step();
        pool.SpawnBullet(Vector2.zero, 0, 1, null, Vector2.one, false);
        pool.SpawnBullet(Vector2.zero, 0, 1, null, Vector2.one, false);
        StandIn.Step();
        // The counter reads active bullets over pool size, so 2 of 4 gives 2/4. Each check follows
        // a step, so the text has been refreshed.
        Assert.Equal("2/4", hud.txt.text);
        pool.ClearBullets();
        StandIn.Step();
        Assert.Equal("0/4", hud.txt.text);
    }
}
