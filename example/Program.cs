// The start: does the host's part that Unity would do for the game's first scenes. It builds the main
// menu, presses Play, builds the 2D boss stage when scene 1 loads, holds fire and steps frames until
// the stage loads the next scene or the death screen shows, printing the HUD once a second of game time.
// Each frame it does the physics host's part: it reports bullets that left the screen to a wall, player
// shots that reach the boss, and enemy bullets that reach the player's enabled hitbox.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the menu, the boss stage and the per-frame collision checks from a single entry point, with
/// every shared reference captured in Main's locals.
/// </summary>
static class Program
{
    static T Make<T>(string name, GameObject parent = null, string tag = "Untagged") where T : Component
    {
        var go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        if (parent != null) go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static void Main(string[] args)
    {
        // No argument gives mode 0. Any other integer selects the lives mode, and a non-integer
        // argument makes int.Parse throw before anything is built. The value is handed to the
        // menu's Play below.
        int mode = args.Length > 0 ? int.Parse(args[0]) : 0;
        Console.WriteLine(mode == 0 ? "Mode: unlimited deaths" : "Mode: lives");

        // Scene 0: the main menu.
        var menu = Make<MainMenu>("Main Menu");
        menu.ev = Make<EventSystem>("EventSystem");
        menu.mainMen = new GameObject("Main Panel");
        // One sub-menu, whose panel is hidden on the next line; its panel and buttons are plain
        // objects with no components.
        menu.menus = new[] { new SubMenu { panel = new GameObject("Options"), firstButton = new GameObject("Back"), mainButton = new GameObject("Options Button") } };
        menu.menus[0].panel.SetActive(false);
        menu.ev.gameObject.SetActive(true);
        menu.gameObject.SetActive(true);

        // Filled by the sceneLoaded handler when scene 1 loads and then read by the frame loop.
        // They stay null if scene 1 never loads, so the loop's first use of player would throw.
        DesktopPlayer player = null;
        BulletPooler pooler = null;
        Collider2D bossBody = null;
        Wall wall = null;
        BossUI bossUI = null;
        Text spell = null, deaths = null, bullets = null;
        // Runs on every scene load. A later load of scene 1 builds a fresh stage and overwrites
        // the captured references, and any other index only logs.
        SceneManager.sceneLoaded += (scene, loadMode) =>
        {
            Console.WriteLine($"Scene {scene.buildIndex} loaded");
            if (scene.buildIndex != 1) return;
            var events = Make<EventSystem>("EventSystem");

            pooler = Make<BulletPooler>("Bullet Pooler");
            var bullet = Make<BulletInstance>("Bullet", tag: "bullet");
            bullet.useRB = false;
            bullet.gameObject.AddComponent<SpriteRenderer>();
            bullet.gameObject.AddComponent<CircleCollider2D>();
            bullet.gameObject.AddComponent<CapsuleCollider2D>();
            // Pool entries are built from these inactive prefabs. The bullet carries both 2D
            // colliders, so GetComponent<Collider2D> in the loop below returns the circle, which
            // was added first.
            pooler.bullets = new BulletPooler.Pool { tag = "bullet", prefab = bullet.gameObject, size = 1000 };
            var shot = Make<PlayerBullet>("Player Bullet");
            shot.rb = shot.gameObject.AddComponent<Rigidbody2D>();
            pooler.playerBullets = new BulletPooler.Pool { tag = "player", prefab = shot.gameObject, size = 100 };
            var mover = Make<MovementJob>("Movement Job");
            wall = Make<Wall>("Wall");

            player = Make<DesktopPlayer>("Player", tag: "Player");
            player.speed = 5; player.focus = 2; player.dmg = 1; player.focusDmg = 2; player.bulSpd = 12;
            player.hitbox = new GameObject("Hitbox Marker");
            player.gameObject.AddComponent<Rigidbody2D>();
            player.gameObject.AddComponent<CircleCollider2D>();
            player.gameObject.AddComponent<Animator>();
            var damage = player.gameObject.AddComponent<Damage>();
            damage.effect = player.gameObject.AddComponent<ParticleSystem>();
            var deathMenu = Make<DeathMenu>("Death Screen");
            deathMenu.es = events;
            deathMenu.button = new GameObject("Retry");
            // The frame loop stops as soon as this object is active.
            damage.ded = deathMenu.gameObject;
            var bomb = player.gameObject.AddComponent<PlayerBomb>();
            bomb.bombObjects = new GameObject[8];
            // Eight bomb objects, each left inactive by Make; here only the bomb component holds
            // them.
            for (int i = 0; i < 8; i++)
            {
                var b = Make<TestBomb>("Bomb", tag: "bomb");
                b.gameObject.AddComponent<Rigidbody2D>();
                b.speed = 4; b.ang = 2; b.dmg = 1; b.rte = 0.1f;
                bomb.bombObjects[i] = b.gameObject;
            }

            var list = Make<pettyEnemyList>("Enemy List");
            var stage = Make<TestStage>("Stage");
            var boss = Make<TestEmitter>("Boss", tag: "enemy");
            boss.gameObject.AddComponent<EnemyClass>();
            bossBody = boss.gameObject.AddComponent<CircleCollider2D>();
            // The boss sits at (0, 4), inside the area the loop treats as on screen (|x| up to 5,
            // |y| up to 6).
            boss.transform.position = new Vector3(0, 4, 0);
            boss.shot = new Sprite(); boss.shot2 = new Sprite();
            boss.size = new Vector2(0.1f, 0); boss.size2 = new Vector2(0.2f, 0);
            boss.extraEmitters = new GameObject[2]; boss.emitters = new Emitter[2];
            boss.extraEmitters2 = new GameObject[2]; boss.emitters2 = new Emitter[2];
            for (int i = 0; i < 2; i++)
            {
                var e = Make<Emitter>("Emitter", boss.gameObject); e.parent = e.transform; e.transform.eulerAngles = new Vector3(0, 0, 180 * i);
                var e2 = Make<Emitter>("Emitter 2", boss.gameObject); e2.parent = e2.transform; e2.transform.eulerAngles = new Vector3(0, 0, 90 + 180 * i);
                e.transform.position = e2.transform.position = boss.transform.position;
                boss.extraEmitters[i] = e.gameObject; boss.extraEmitters2[i] = e2.gameObject;
                e.gameObject.SetActive(true); e2.gameObject.SetActive(true);
            }
            bossUI = Make<BossUI>("Boss HUD");
            bossUI.boss = boss.GetComponent<EnemyClass>();
            bossUI.health = Make<Text>("Health", bossUI.gameObject); bossUI.timer = Make<Text>("Timer", bossUI.gameObject);
            bossUI.step = Make<Text>("Step", bossUI.gameObject);
            bossUI.heal = Make<Slider>("Health Bar", bossUI.gameObject); bossUI.spel = Make<Slider>("Spell Bar", bossUI.gameObject);
            boss.ui = bossUI.gameObject;
            spell = Make<Text>("Spell Name");
            boss.Spell = spell.gameObject;
            stage.boss = boss.gameObject;

            var deathUI = Make<DeathUI>("Deaths");
            deaths = deathUI.gameObject.AddComponent<Text>();
            deathUI.data = damage;
            var counter = Make<BulletsDisplayed>("Bullet Counter");
            bullets = counter.gameObject.AddComponent<Text>();

            // These objects are activated in this order. The boss, its HUD, the spell name, the
            // death screen, the bombs and both prefabs are left inactive here.
            foreach (Component c in new Component[] { events, pooler, mover, wall, player, list, stage, deathUI, counter })
                c.gameObject.SetActive(true);
            // The HUD's children are made active but the HUD object is not, so they stay inactive
            // in the hierarchy until the HUD is. The loop prints "not shown" while the HUD is
            // inactive.
            foreach (var t in new[] { bossUI.health, bossUI.timer, bossUI.step, bossUI.heal, bossUI.spel as Component })
                t.gameObject.SetActive(true);
        };

        // Play must request scene 1. The load runs at the end of the next Step, which raises
        // sceneLoaded and fills the references above before the fire press reaches the player.
        menu.Play(mode);
        StandIn.Step();
        // Only a performed context is sent and never a canceled one, so fire stays held for the
        // whole run.
        player.OnFire(new InputAction.CallbackContext(InputActionPhase.Performed));
        var damage = player.GetComponent<Damage>();
        // The loop stops when another scene becomes active or the death screen is active. frame
        // counts from 1, so the first status line comes after 50 steps.
        for (int frame = 1; SceneManager.GetActiveScene().buildIndex == 1 && !damage.ded.activeSelf; frame++)
        {
            StandIn.Step();
            // A load during the step unloads every object, so this break keeps the loop from
            // touching scene 1's pools and colliders after a scene change.
            if (SceneManager.GetActiveScene().buildIndex != 1) break;
            foreach (var b in pooler.bulletPool)
            {
                if (!b.activeSelf) continue;
                Vector3 at = b.transform.position;
                // A bullet counts as off screen past 5 on x or 6 on y; for example, (5.2, 0) goes
                // to the wall. Only bullets still on screen are tested against the player: within
                // 0.3 of its position and only while the Damage component's hitbox is enabled.
                if (Mathf.Abs(at.x) > 5 || Mathf.Abs(at.y) > 6)
                    wall.gameObject.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                else if (damage.hitbox.enabled && (at - player.transform.position).magnitude < 0.3f)
                    player.gameObject.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
            }
            // Each player shot within 0.5 of the boss receives the message itself, with the boss's
            // circle collider as its argument. This check runs only while the boss is active in
            // the hierarchy.
            if (bossBody.gameObject.activeInHierarchy)
                foreach (var s in pooler.playerPool)
                    if (s.activeSelf && (s.transform.position - bossBody.transform.position).magnitude < 0.5f)
                        s.SendMessage("OnTriggerEnter2D", bossBody);
            // deltaTime is 0.02 s times the time scale, so 50 frames make one second only at time
            // scale 1. Time.time is printed rounded to whole seconds, and the boss and spell parts
            // appear only while their objects are active.
            if (frame % 50 == 0)
                Console.WriteLine($"t={Time.time:F0}s boss {(bossUI.gameObject.activeSelf ? $"{bossUI.health.text} time {bossUI.timer.text} step {bossUI.step.text}" : "not shown")}"
                    + $"{(spell.gameObject.activeSelf ? " spell \"" + spell.text + "\"" : "")} | {deaths.text} | bullets {bullets.text}");
        }
        Console.WriteLine(damage.ded.activeSelf ? "Stopped: the death screen shows" : "Stopped: the stage loaded the next scene");
    }
}
