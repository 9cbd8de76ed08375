// The host's scenes, in place of Unity's scene files: each holds just the objects its scripts look
// up (names, children in GetChild order, components, public fields, tags). Prefabs sit under an
// inactive holder. Art and sounds are blank, named placeholders.
using System;
using System.Linq;
using Soomla.Store.Example;
using UnityEngine;

public static class Scenes
{
    static GameObject prefabs;

    public static void Build(string scene)
    {
        prefabs = Obj("prefabs");
        prefabs.SetActive(false);
        switch (scene)
        {
            case "disclaimer": Obj("disclaimerManager").AddComponent<disclaimerManager>(); break;
            case "main": MainMenu(); break;
            case "instructions": Instructions(); break;
            case "missions": Missions(); break;
            case "unlocks": Unlocks(); break;
            case "team": Team(); break;
            case "config": Obj("configManager").AddComponent<configManager>(); break;
            case "intro": Intro(); break;
            case "game": Game(); break;
            case "death1": Death1(); break;
            case "death2": Death2(); break;
            case "death3": Death3(); break;
            case "death4": Death4(); break;
            case "win": Win(); break;
            case "realStore": RealStore(); break;
            default: Console.WriteLine("[host] scene " + scene + " has no script in the first commit: it is empty"); break;
        }
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Off(GameObject g) { g.SetActive(false); return g; }
    static GameObject Prefab(string name) { return Obj(name, prefabs); }
    static AudioClip Clip(string name) { return new AudioClip(name); }
    static AudioClip[] Clips(string name, int count) { return Enumerable.Range(1, count).Select(i => Clip(name + i)).ToArray(); }

    static AudioSource Sound(GameObject g, string clip = null)
    {
        var a = g.AddComponent<AudioSource>();
        if (clip != null) a.clip = Clip(clip);
        return a;
    }

    static GameObject Text(string name, GameObject parent, string text = "")
    {
        var g = Obj(name, parent);
        g.AddComponent<tk2dTextMesh>().text = text;
        return g;
    }

    /// <summary>A mission row: child 0 holds the title text (0) and the hidden tick (1).</summary>
    static GameObject Row(string name, GameObject parent)
    {
        var row = Obj(name, parent);
        var panel = Obj("panel", row);
        Text("title", panel);
        Off(Obj("tick", panel));
        return row;
    }

    /// <summary>The nine sprite parts of an enemy; 3, 6 and 7 (body, legs) hold a hip or shoe.</summary>
    static void Body(GameObject g)
    {
        string[] parts = { "head", "headHappy", "headAngry", "body", "armL", "armR", "legR", "legL", "headFrozen" };
        foreach (string part in parts)
        {
            var p = Obj(part, g);
            p.AddComponent<tk2dSprite>();
            p.AddComponent<MeshRenderer>();
            if (part == "body" || part.StartsWith("leg"))
            {
                var inner = Obj(part == "body" ? "hip" : "shoe", p);
                inner.AddComponent<tk2dSprite>();
                inner.AddComponent<MeshRenderer>();
            }
        }
    }

    /// <summary>Game-over or pause panel: buttons first, then the three mission rows at 5, 6, 7.</summary>
    static GameObject Panel(string name, GameObject parent, params string[] buttons)
    {
        var panel = Obj(name, parent);
        foreach (string b in buttons) Obj(b, panel);
        for (int i = 1; i <= 3; i++) Row("mission" + i, panel);
        return panel;
    }

    static void MainMenu()
    {
        var g = Obj("mainMenu");
        var m = g.AddComponent<mainMenu>();
        g.AddComponent<socialSharing>();
        m.menu = Obj("menu", null, -0.47f);
        float y = 1;
        foreach (string b in new[] { "btnPlay", "btnStore", "btnMissions", "btnUnlocks", "btnOptions" }) Obj(b, m.menu, 0, y--);
        m.exit = Obj("exit");
        m.disclaimer = Off(Obj("disclaimer", null, 0, 11));
        m.thanks = Obj("thanks");
        Obj("Characters");
        Obj("Logo", null, 0, 2.52f);
        Obj("btnAtention");
    }

    static void Instructions()
    {
        Obj("instructionsManager").AddComponent<instructionsManager>().slidesNbr = 4;
        Obj("btnPlay");
        Obj("btnBack");
        for (int i = 1; i <= 4; i++) Obj("slide" + i);
    }

    static void Missions()
    {
        var g = Obj("missionsManager");
        g.AddComponent<missions>();
        g.AddComponent<missionsManager>().missionPrefab = Row("mission", prefabs);
        Obj("Content");
        Obj("Panel");
        Obj("btnBack", null, -6.37f, -3.5f);
    }

    static void Unlocks()
    {
        Obj("sceneManager").AddComponent<unlocksManager>();
        var content = Obj("Content");
        for (int i = 0; i < 6; i++)
        {
            var entry = Obj("unlock" + i, content, 0, 2 - i);
            entry.AddComponent<unlock>().index = i;
            Obj("panel", entry).AddComponent<tk2dSlicedSprite>().SetSprite("panelLocked");
            Text("title", entry).GetComponent<tk2dTextMesh>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
        Obj("Panel");
        Obj("btnBack", null, -6.37f, -3.5f);
    }

    static void Team()
    {
        var g = Obj("team");
        g.AddComponent<team>();
        for (int i = 1; i <= 8; i++) Obj("credit" + i, g, 12, 4 - i);
    }

    static void Intro()
    {
        var g = Obj("introManager");
        var m = g.AddComponent<introManager>();
        Sound(g);
        m.sndKrisisGo = Clip("krisisGo");
        m.bubble = Text("bubble", Obj("dialog"));
        var enemies = Obj("Enemies");
        Sound(enemies, "riot");
        for (int i = 1; i <= 7; i++)
        {
            var e = Obj("enemy" + i, enemies, i - 8, -2);
            e.AddComponent<Animator>();
            e.AddComponent<enemyIntro>().startOrder = i;
            Body(e);
        }
        Obj("krisis", null, 3, -2).AddComponent<Animator>();
    }

    /// <summary>Kris: the script, sound, body, and child 0 with the animator and four sprites.</summary>
    static GameObject Kris(string name, GameObject parent, float x, float y)
    {
        var g = Obj(name, parent, x, y);
        var k = g.AddComponent<kris>();
        Sound(g);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<BoxCollider2D>();
        var body = Obj("body", g);
        body.AddComponent<Animator>();
        foreach (string part in new[] { "head", "body", "armL", "armR" }) Obj(part, body).AddComponent<tk2dSprite>().SetSprite(part);
        k.jumpForce = 300;
        k.sndJump = Clip("jump");
        k.sndConvert = Clip("convert");
        k.sndMoney = Clip("money");
        k.sndIce = Clip("ice");
        k.sndVulture = Clip("vulture");
        k.nestor = Prefab("nestor");
        k.nestor.AddComponent<nestor>();
        k.krisisDead = Prefab("krisisDead");
        k.krisisDead.AddComponent<krisisDead>().speed = 180;
        return g;
    }

    static void Game()
    {
        var cam = Obj("tk2dCamera");
        cam.AddComponent<cameraMovement>();
        var t = Obj("terrain", cam).AddComponent<terrainGenerator>();
        Kris("Kris", null, -3, -1.5f);
        var g = Obj("gameManager");
        var m = g.AddComponent<gameManager>();
        g.AddComponent<missions>();
        Sound(g, "music");
        Text("moneyValue", cam, "3").transform.localPosition = new Vector3(-5.16f, 4.5f, 0);
        Obj("powerHolder", cam, 0, -4);
        m.gameUI = Obj("gameUI", cam);
        foreach (string b in new[] { "btnJustice", "btnGhost", "btnFrozen", "btnKill", "btnPause" }) Obj(b, m.gameUI);
        m.pause = Panel("pause", cam, "title", "btnUnpause", "btnRestart", "btnMainMenu", "missionsTitle");
        m.gameOverUI = Panel("gameOverUI", cam, "title", "btnReborn", "btnRestart", "btnMainMenu", "btnShare");
        m.gameOverUI.transform.GetChild(4).gameObject.AddComponent<shareVideo>();
        Obj("fadeScreen", cam).AddComponent<Animator>();

        m.mainCharacter = Kris("Kris", prefabs, 0, 0);
        m.fall = Clip("fall");
        m.noLife = Clip("noLife");
        m.sndNestor = Clips("nestor", 2);
        m.sndDelira = Clip("delira");
        m.sndJustice = Clip("justice");
        m.sndPenguin = Clip("penguin");
        m.penguin = Prefab("penguin");
        m.penguin.AddComponent<penguin>();
        m.penguin.AddComponent<Animator>();
        m.snow = Prefab("snow");
        m.snow.AddComponent<ParticleSystem>();
        m.justiceScale = Prefab("justiceScale");
        m.justiceScale.AddComponent<justiceScale>();
        m.delira = Delira();

        var effect = Prefab("effect");
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<Renderer>();
        effect.AddComponent<effects>();
        t.roadPiece = Prefab("road");
        t.roadPiece.AddComponent<road>();
        t.roadPiece.AddComponent<tk2dSprite>().SetSprite("road");
        t.roadPiece.AddComponent<BoxCollider2D>();
        t.roadPiece.AddComponent<offScreen>();
        t.streetPiece = Prefab("street");
        t.streetPiece.AddComponent<offScreen>();
        t.building = Prefab("buildings");
        t.money = Prefab("money");
        t.money.AddComponent<money>();
        t.money.AddComponent<BoxCollider2D>();
        t.money.AddComponent<offScreen>();
        t.enemies = new[] { Prefab("enemy"), Prefab("vulture"), Prefab("lanota") };
        var e = t.enemies[0];
        e.tag = "enemy";
        var en = e.AddComponent<enemy>();
        en.killedPrize = t.money;
        en.killedEffect = effect;
        en.ice = Prefab("ice");
        en.heads = en.bodies = en.pants = en.shoes = 3;
        e.AddComponent<Animator>();
        e.AddComponent<BoxCollider2D>();
        e.AddComponent<offScreen>();
        Body(e);
        var v = t.enemies[1];
        v.tag = "vulture";
        var vu = v.AddComponent<vulture>();
        vu.killedPrize = t.money;
        vu.killedEffect = effect;
        vu.sndNisman = Clips("nisman", 3);
        Sound(v);
        v.AddComponent<BoxCollider2D>();
        var l = t.enemies[2].AddComponent<lanota>();
        l.killedEffect = effect;
        l.sndLanota = Clips("lanota", 2);
        Sound(t.enemies[2]);
        t.enemies[2].AddComponent<BoxCollider2D>();
        t.monuments = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            t.monuments[i] = Prefab("monument" + (i + 1));
            t.monuments[i].AddComponent<monument>();
        }
        t.cloud = Prefab("cloud");
        t.cloud.AddComponent<move>().speed = -0.2f;
        t.vehicle = Prefab("vehicle");
        t.vehicle.AddComponent<vehicle>().vehicleQuantity = 3;
        t.vehicle.AddComponent<tk2dSprite>();
        t.briefcase = Prefab("briefcaseHolder");
        Obj("briefcase", t.briefcase).AddComponent<BoxCollider2D>();
    }

    /// <summary>Delira: child 0 animates, and its child 3 (the arm) holds the hidden colt.</summary>
    static GameObject Delira()
    {
        var g = Prefab("delira");
        g.AddComponent<delira>().bang = Clip("bang");
        Sound(g);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<BoxCollider2D>().enabled = false;
        var body = Obj("body", g);
        body.AddComponent<Animator>();
        foreach (string part in new[] { "head", "body", "legs", "arm" }) Obj(part, body);
        Off(Obj("colt", body.transform.GetChild(3).gameObject));
        return g;
    }

    /// <summary>The end of a death scene: the game-over panel and the first-death bonus screen, both hidden.</summary>
    static GameObject DeathUI(out GameObject firstDieUI)
    {
        var ui = Off(Obj("gameOverUI"));
        foreach (string b in new[] { "btnRestart", "btnMainMenu", "btnStore", "btnShare" }) Obj(b, ui);
        firstDieUI = Off(Obj("firstDieUI"));
        return ui;
    }

    static GameObject Bubble(GameObject parent = null, bool sliced = false)
    {
        var b = Off(Obj("bubble", parent));
        if (sliced) b.AddComponent<tk2dSlicedSprite>();
        Text("text", b);
        return b;
    }

    static void Death1()
    {
        var g = Obj("death1");
        var d = g.AddComponent<death1>();
        Sound(g);
        Obj("tk2dCamera");
        d.kris = Kris("kris", null, -2, -1.7f);
        d.smoke = Prefab("smoke");
        d.hits = new[] { Prefab("hit1"), Prefab("hit2"), Prefab("hit3") };
        d.sndHits = Clips("hit", 3);
        d.sndGameOver = Clip("gameOver");
        d.sndMoney = Clip("money");
        d.gameOverUI = DeathUI(out d.firstDieUI);
        Obj("Enemy", null, 2, -1.7f).AddComponent<Animator>();
    }

    static void Death2()
    {
        var g = Obj("death2");
        var d = g.AddComponent<death2>();
        Sound(g, "music");
        d.ball = Off(Obj("ball"));
        d.devil = Off(Obj("devil"));
        d.nestor = Off(Obj("nestor", null, -6, 1));
        d.nestor.AddComponent<nestorHell>();
        d.bubble = Bubble();
        d.dialog = Clips("dialog", 2);
        d.fall = Clip("fall");
        d.music = Clip("music");
        d.explosion = Clip("explosion");
        d.voiceManager = Obj("voiceManager");
        Sound(d.voiceManager);
        d.sndGameOver = Clip("gameOver");
        d.sndMoney = Clip("money");
        d.gameOverUI = DeathUI(out d.firstDieUI);
        Obj("chaveta").AddComponent<Animator>();
        Obj("kris").AddComponent<Animator>();
    }

    static void Death3()
    {
        var g = Obj("death3");
        var d = g.AddComponent<death3>();
        Sound(g);
        d.bubble = Bubble(null, true);
        d.bubble.SetActive(true);
        d.dialog = Clips("dialog", 4);
        d.sndGameOver = Clip("gameOver");
        d.sndMoney = Clip("money");
        d.gameOverUI = DeathUI(out d.firstDieUI);
        Obj("Nisman").AddComponent<Animator>();
    }

    static void Death4()
    {
        var g = Obj("death4");
        var d = g.AddComponent<death4>();
        Sound(g, "line");
        d.bubble = Bubble();
        d.sndGameOver = Clip("gameOver");
        d.sndMoney = Clip("money");
        d.gameOverUI = DeathUI(out d.firstDieUI);
    }

    static void Win()
    {
        var g = Obj("win");
        var w = g.AddComponent<win>();
        Sound(g, "music");
        w.fidel = Obj("fidel");
        w.fidel.AddComponent<Animator>();
        w.krisis = Obj("krisis");
        w.krisis.AddComponent<Animator>();
        w.bubble = Bubble(null, true);
        w.dialog = Clips("dialog", 8);
        w.fadeScreen = Off(Obj("fadeScreen"));
        w.fadeScreen.AddComponent<Animator>();
        w.btnBack = Obj("btnBack", null, -6, -7);
    }

    static void RealStore()
    {
        var m = Obj("realStoreManager").AddComponent<realStoreManager>();
        m.storeController = Prefab("storeController");
        m.storeController.AddComponent<myStore>();
        Obj("Panel");
    }
}
