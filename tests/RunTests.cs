/*
 * Plays the game scene through Play's host commands and checks scrolling, road layout, jumps,
 * coins, deaths, revives, missions, powers, vultures and Lanota. Each test starts a seeded run
 * with Run, moves time forward with "run" commands, and fires game events with "send", "put" and
 * "tap". It then reads positions, animator flags, last played sounds and PlayerPrefs. RunUntil and
 * Screaming poll in small time steps until an object appears. Pool, Field, Tick and Title reach
 * into private arrays, private fields and the UI hierarchy, so the asserts can see state that the
 * commands don't print.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class RunTests
{
    static Transform Cam { get { return Find("tk2dCamera").transform; } }
    static GameObject Kris { get { return GameObject.Find("Kris"); } }
    /// <summary>
    /// Kris's animator sits on his first child, not on Kris himself.
    /// </summary>
    static Animator KrisBody { get { return Kris.transform.GetChild(0).GetComponent<Animator>(); } }
    static string Sound(GameObject g) { return g.GetComponent<AudioSource>().lastPlayed; }
    /// <summary>
    /// Reads the mission completion array, with -1 and 34 as its default value and size, so a
    /// mission that was never stored reads -1.
    /// </summary>
    static int[] Stored() { return PlayerPrefsX.GetIntArray("missionsCompleted", -1, 34); }

    static T Field<T>(object o, string name)
    {
        // Reflection on a private instance field. A wrong name returns a null FieldInfo and the
        // test fails with an exception, not an assert.
        return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    static GameObject[] Pool(string name) { return Field<GameObject[]>(Find("terrain").GetComponent<terrainGenerator>(), name); }

    /// <summary>A fresh run in the game scene, seeded, with the given prefs, after its first frames.</summary>
    static void Run(params string[] prefs)
    {
        Start("game", prefs);
        // A fixed seed makes the road, enemies and spawns repeat from one run to the next, so
        // counts such as the seven frozen enemies stay stable.
        Do("seed 5", "run 0.1");
    }

    /// <summary>Runs until an active object of that name shows up, for at most the given seconds.</summary>
    static GameObject RunUntil(string name, float seconds = 30)
    {
        // Polls in 0.1 s steps, so it can overshoot the appearance by up to one step. It returns
        // null when the time runs out.
        for (float t = 0; t < seconds && GameObject.Find(name) == null; t += 0.1f) Do("run 0.1");
        return GameObject.Find(name);
    }

    /// <summary>The first vulture, once it has come within 7 of the camera and screamed.</summary>
    static GameObject Screaming(float seconds)
    {
        GameObject vulture = RunUntil("Nis", seconds);
        while (vulture.transform.position.x - Cam.position.x > 7) Do("run 0.04");
        // One more frame after crossing the 7-unit line, so the scream sound has been played by
        // the time the caller reads it.
        Do("run 0.04");
        return vulture;
    }

    static bool Tick(string panel, int row)
    {
        // Each row's first child holds the title text at index 0 and the tick mark at index 1. The
        // tick counts only when its own active flag is set.
        return Find(panel).transform.GetChild(row).GetChild(0).GetChild(1).gameObject.activeSelf;
    }

    static string Title(string panel, int row)
    {
        return Find(panel).transform.GetChild(row).GetChild(0).GetChild(0).GetComponent<tk2dTextMesh>().text;
    }

    [Fact]
    public void the_camera_scrolls_and_lays_the_road_ahead()
    {
        Run();
        Do("run 20");
        Assert.True(Cam.position.x > 60);
        Assert.True(Time.timeScale > 1);
        // Kris stays 3 units behind the camera's x, within 2 decimal places.
        Assert.Equal(Cam.position.x - 3, Kris.transform.position.x, 2);
        GameObject[] road = Pool("roadPool");
        Assert.Equal(10, road.Length);
        foreach (GameObject r in road.Where(r => r.activeInHierarchy))
        {
            // Every tile must sit on the grid 1.5 + k·2.5. The second modulo lifts C#'s negative
            // remainders back into range. For x = -1, (-2.5 % 2.5) is 0, plus 2.5 gives 2.5, and
            // 2.5 % 2.5 gives 0. For x = 0 the result is 1, so that tile would fail.
            Assert.Equal(0, ((r.transform.position.x - 1.5f) % 2.5f + 2.5f) % 2.5f, 1);
            Assert.InRange(Cam.position.x - r.transform.position.x, -14.5f, 9);
            // Tiles come at two heights only: the base road at -4 and a raised row at -2.52.
            Assert.True(r.transform.position.y == -4 || r.transform.position.y == -2.52f);
        }
        // Waits at most 75 frames of 0.04 s (3 s) for a tile to be laid more than 9 units ahead of
        // the camera.
        for (int i = 0; i < 75 && !road.Any(r => r.activeInHierarchy && r.transform.position.x > Cam.position.x + 9); i++) Do("run 0.04");
        Assert.Contains(road, r => r.activeInHierarchy && r.transform.position.x > Cam.position.x + 9);
        // Enemies and coins must stand exactly on the x of a base-height tile, never on a raised
        // tile or over a gap.
        var baseTiles = road.Where(r => r.activeInHierarchy && r.transform.position.y == -4).Select(r => r.transform.position.x).ToList();
        foreach (GameObject e in Pool("enemyPool").Concat(Pool("moneyPool")).Where(e => e.activeInHierarchy))
            Assert.Contains(e.transform.position.x, baseTiles);
        Assert.Contains(Pool("enemyPool"), e => e.activeInHierarchy);
        Assert.Equal(1, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Vehicle" && g.transform.parent == Cam));
        Assert.NotNull(Find("monument2(Clone)"));
        // Exactly one vehicle rides as a camera child, and six clouds exist after 20 s.
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "cloud(Clone)"));
    }

    [Fact]
    public void The_speed_up_stays_finite_over_a_long_run()
    {
        Run();
        Do("run 300");
        Assert.True(float.IsFinite(Cam.position.x));
        // After 300 s the growing time scale stays finite and between 1 and 5.
        Assert.InRange(Time.timeScale, 1, 5);
    }

    [Fact]
    public void Road_never_leaves_more_than_three_gaps_in_a_row()
    {
        Run();
        // Reseeds after the run has started, so this road differs from the default seed 5.
        Do("seed 1");
        var laid = new HashSet<float>();
        for (int i = 0; i < 1500; i++)
        {
            Do("run 0.1");
            // Collects every x at which a tile was ever active over 150 s, because the pool reuses
            // its 10 tiles as the camera moves.
            foreach (GameObject r in Pool("roadPool").Where(r => r.activeInHierarchy)) laid.Add(r.transform.position.x);
        }
        int gap = 0, most = 0, gaps = 0;
        // Walks the 2.5 grid from 16.5 and counts runs of missing tiles. With laid 16.5, missing
        // 19 and 21.5, and laid 24, gap goes 1, 2, 0, so gaps becomes 1 and most becomes 2. The
        // exact float lookup needs tile x values equal to these grid sums.
        for (float x = 16.5f; x < laid.Max(); x += 2.5f)
        {
            gap = laid.Contains(x) ? 0 : gap + 1;
            if (gap == 1) gaps++;
            most = System.Math.Max(most, gap);
        }
        Assert.True(gaps > 10);
        // There must be more than ten gaps, and the longest one must be exactly three tiles.
        Assert.Equal(3, most);
    }

    [Fact]
    public void tap_jumps_and_a_second_tap_jumps_again()
    {
        Run();
        Do("tap", "run 0.04");
        Assert.Equal("jump", Sound(Kris));
        Assert.True(KrisBody.GetBool("isJumping"));
        // The first tap sets an upward speed of 6. The second switches to the double jump at 9. A
        // third tap leaves 9, so there is no third jump.
        Assert.Equal(6, Kris.GetComponent<Rigidbody2D>().velocity.y, 2);
        Do("tap", "run 0.04");
        Assert.True(KrisBody.GetBool("isDoubleJumping"));
        Assert.Equal(9, Kris.GetComponent<Rigidbody2D>().velocity.y, 2);
        Do("tap", "run 0.04");
        Assert.Equal(9, Kris.GetComponent<Rigidbody2D>().velocity.y, 2);
        // Touching the road clears both jump flags.
        Do("send Kris OnCollisionEnter2D Road");
        Assert.False(KrisBody.GetBool("isJumping") || KrisBody.GetBool("isDoubleJumping"));
        // The tap while paused does nothing. So does the tap right after unpausing, since
        // isJumping is still false afterwards. Only the following tap jumps.
        Do("send gameManager Pause", "tap", "run 0.04", "send gameManager Unpause", "tap", "run 0.04");
        Assert.False(KrisBody.GetBool("isJumping"));
        Do("tap", "run 0.04");
        Assert.True(KrisBody.GetBool("isJumping"));
    }

    [Fact]
    public void Delira_copies_the_jump_where_Kris_took_it()
    {
        Run();
        // Kris jumps right after Delira is called in, while she is still behind him.
        Do("send gameManager KillPower", "run 0.1", "tap", "run 0.04");
        GameObject delira = Find("Delira");
        // Delira doesn't jump on the tap itself. She jumps once she reaches the x where Kris left
        // the ground, to within 0.2, with the same speed of 6.
        Assert.False(delira.transform.GetChild(0).GetComponent<Animator>().GetBool("isJumping"));
        float jumpX = Kris.transform.position.x;
        while (delira.transform.position.x < jumpX - 0.2f) Do("run 0.04");
        Do("run 0.1");
        Assert.True(delira.transform.GetChild(0).GetComponent<Animator>().GetBool("isJumping"));
        Assert.Equal(6, delira.GetComponent<Rigidbody2D>().velocity.y, 2);
    }

    [Fact]
    public void money_bribes_and_the_last_coin()
    {
        // death1 is already set, so the final death opens the game-over panel instead of a death
        // scene.
        Run("death1 1");
        GameObject coin = RunUntil("Money");
        Do("send Kris OnTriggerEnter2D Money");
        Assert.False(coin.activeInHierarchy);
        // A run starts with 3 coins. The coin raises the count to 4, and a bribe then takes it
        // back to 3.
        Assert.Equal("4", Text("moneyValue"));
        Assert.Equal("money", Sound(Kris));
        GameObject enemy = RunUntil("Enemy");
        Do("send Kris OnTriggerEnter2D Enemy");
        Assert.Equal("3", Text("moneyValue"));
        Assert.True(enemy.GetComponent<Animator>().GetBool("happy"));
        Assert.Equal(1, Pref("totalBribed"));
        // Touching the same enemy a second time costs nothing.
        Do("send Kris OnTriggerEnter2D Enemy");
        Assert.Equal("3", Text("moneyValue"));
        // Two SubsMoney calls bring the count from 3 to 1.
        Do("send gameManager SubsMoney", "send gameManager SubsMoney");
        while (GameObject.FindGameObjectsWithTag("enemy").All(e => !e.GetComponent<enemy>().GetCanHurt())) Do("run 0.1");
        enemy = GameObject.FindGameObjectsWithTag("enemy").First(e => e.GetComponent<enemy>().GetCanHurt());
        // Sends the collider of the first enemy that can hurt. The "send" command picks enemies by
        // name, and that might not pick this one.
        Kris.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
        Do("run 0.04");
        Assert.True(enemy.GetComponent<Animator>().GetBool("happy"));
        // Paying the last coin still makes the enemy happy, but the run ends. Time stops, Kris is
        // destroyed and the game-over panel opens.
        Assert.Equal(0, Time.timeScale);
        Assert.Null(Kris);
        Assert.True(Find("gameOverUI").activeInHierarchy);
    }

    [Fact]
    public void a_frozen_enemy_leaves_ice_and_costs_nothing()
    {
        Run();
        GameObject enemy = RunUntil("Enemy");
        Do("send gameManager FrozenPower", "send Kris OnTriggerEnter2D Enemy");
        // Under the frozen power, touching an enemy removes it, spawns ice, plays the ice sound
        // and leaves the 3 starting coins untouched.
        Assert.False(enemy.activeInHierarchy);
        Assert.NotNull(GameObject.Find("ice(Clone)"));
        Assert.Equal("ice", Sound(Kris));
        Assert.Equal("3", Text("moneyValue"));
    }

    [Fact]
    public void ninety_coins_win_the_game()
    {
        Run();
        // 3 starting coins plus 87 makes 90. Kris is removed and the screen fades, and 2 s later
        // the win scene loads.
        Do("send gameManager AddMoney 87", "run 0.1");
        Assert.Null(Kris);
        Assert.True(Find("fadeScreen").GetComponent<Animator>().GetBool("fade"));
        Do("run 2");
        Assert.Equal("win", Scene);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void the_first_death_of_a_type_plays_its_scene(int type)
    {
        // The flags are set in the form death<type>, and none of the four is set yet, so each
        // death here is the first of its type.
        Run("Total Money 10", "safeMoney 1");
        switch (type)
        {
            // Type 1 puts Kris 7.5 behind the camera and type 2 puts him below the road at -6.5.
            // Types 3 and 4 make him touch the vulture or Lanota.
            case 1: Do("put Kris " + (Cam.position.x - 7.5f) + " -1.5"); break;
            case 2: Do("put Kris " + (Cam.position.x - 3) + " -6.5"); break;
            case 3: RunUntil("Nis", 120); Do("send Kris OnTriggerEnter2D Nis"); break;
            case 4: RunUntil("Lanota", 31); Do("send Kris OnTriggerEnter2D Lanota"); break;
        }
        Do("run 0.1");
        Assert.Equal(1, Pref("death" + type));
        Assert.Null(Kris);
        Assert.Equal("KrisisDead", GameObject.Find("KrisisDead").name);
        // The run's 3 coins are added to both totals: Total Money goes from 10 to 13 and safeMoney
        // from 1 to 4.
        Assert.Equal(13, Pref("Total Money"));
        Assert.Equal(4, Pref("safeMoney"));
        // The unlock array is read at index type, with 0 and 20 as its default value and size. No
        // panel opens, and 1.1 s later that death scene loads.
        Assert.Equal(1, PlayerPrefsX.GetIntArray("unlocks", 0, 20)[type]);
        Assert.Equal(1, Pref("newUnlock"));
        Assert.False(Find("gameOverUI").activeInHierarchy);
        Do("run 1.1");
        Assert.Equal("death" + type, Scene);
    }

    [Fact]
    public void a_later_death_of_that_type_shows_the_panel()
    {
        Run("death2 1");
        Do("put Kris " + (Cam.position.x - 3) + " -6.5", "run 0.04");
        // A repeated fall stops time, swaps the game UI for the game-over panel and plays the fall
        // sound. The scene stays the same even 2 s later.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("gameOverUI").activeInHierarchy);
        Assert.False(Find("gameUI").activeInHierarchy);
        Assert.Equal("fall", Sound(Find("gameManager")));
        Do("run 2");
        Assert.Equal("game", Scene);
    }

    [Fact]
    public void revive_once_then_restart_or_leave()
    {
        Run("death2 1", "Total Money 10", "power2 1", "power3 1");
        RunUntil("Enemy");
        Do("send gameManager FrozenPower", "run 0.1");
        Do("put Kris " + (Cam.position.x - 3) + " -6.5", "run 0.04");
        // The run's 3 coins are banked at death (10 to 13), and reviving takes the total back to
        // 10.
        Assert.Equal(13, Pref("Total Money"));
        // Watching the video prints the ad message. Revive restores time scale 1, puts Kris 3
        // behind the camera and clears enemies, the penguin and the snow.
        Assert.Contains("[ad] shown", Do("send gameManager WatchVideo", "run 0.1"));
        Assert.Equal(10, Pref("Total Money"));
        Assert.Equal(1, Time.timeScale, 1);
        Assert.Equal(Cam.position.x - 3, Kris.transform.position.x, 1);
        Assert.Empty(GameObject.FindGameObjectsWithTag("enemy"));
        Assert.Null(GameObject.Find("Penguin"));
        Assert.Null(GameObject.Find("snow(Clone)"));
        Assert.False(Find("gameOverUI").activeInHierarchy);
        Do("send gameManager KillPower", "run 0.5");
        Assert.NotNull(GameObject.Find("Delira"));
        Do("put Kris " + (Cam.position.x - 3) + " -6.5", "run 0.04");
        Assert.True(Find("gameOverUI").activeInHierarchy);
        // A second death in the same run hides the revive button.
        Assert.False(Find("btnReborn").activeInHierarchy);
        Do("send gameManager Revive", "run 0.1");
        // Sending Revive anyway still removes Delira. Restart then reloads the game scene, and
        // time resumes at a scale of at least 1.
        Assert.Null(GameObject.Find("Delira"));
        Do("send gameManager Restart", "run 0.1");
        Assert.Equal("game", Scene);
        Do("run 1");
        Assert.True(Time.timeScale >= 1);
        Do("send gameManager MainMenu", "run 0.1");
        Assert.Equal("main", Scene);
    }

    [Fact]
    public void pause_stops_time_and_unpause_restores_its_scale()
    {
        Run();
        Do("run 10");
        // Records the sped-up scale reached after 10 s, so Unpause can be checked for restoring it
        // and not just resetting it to 1.
        float scale = Time.timeScale;
        Do("send gameManager Pause", "run 1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("pause").activeInHierarchy);
        Assert.False(Find("gameUI").activeInHierarchy);
        float x = Cam.position.x;
        Do("run 1");
        // With time scale 0, a further second of run leaves the camera exactly where it was.
        Assert.Equal(x, Cam.position.x);
        Do("send gameManager Unpause");
        Assert.Equal(scale, Time.timeScale);
        Assert.False(Find("pause").activeInHierarchy);
    }

    [Fact]
    public void a_current_mission_done_in_the_run_pays_once()
    {
        Run("Total Money 10");
        string[] titles = Find("gameManager").GetComponent<missions>().GetTitles();
        for (int i = 0; i < 3; i++)
        {
            // Rows 5 to 7 of both panels show the first three mission titles, in the same order.
            Assert.Equal(titles[i], Title("pause", 5 + i));
            Assert.Equal(titles[i], Title("gameOverUI", 5 + i));
        }
        // 3 + 22 makes 25 coins, which completes mission 0. Total Money rises from 10 to 60 at
        // once.
        Do("send gameManager AddMoney 22");
        Assert.Equal(1, Stored()[0]);
        Assert.Equal(60, Pref("Total Money"));
        // Reaching 50 coins doesn't pay again, and only the first row is ticked.
        Do("send gameManager AddMoney 25", "send gameManager Pause");
        Assert.Equal(60, Pref("Total Money"));
        Assert.True(Tick("pause", 5));
        Assert.False(Tick("pause", 6));
    }

    [Fact]
    public void Coins_are_checked_for_missions_only_on_multiples_of_25()
    {
        Run();
        // 3 + 23 makes 26 coins. That count would pass mission 0 (see CheckMission with 25), but
        // 26 isn't a multiple of 25, so it isn't checked. At 50 it is checked and stored.
        Do("send gameManager AddMoney 23");
        Assert.Equal(-1, Stored()[0]);
        Do("send gameManager AddMoney 24");
        Assert.Equal(1, Stored()[0]);
    }

    [Fact]
    public void Each_slot_takes_the_first_open_mission_of_its_column_and_empty_slots_pack_the_rows()
    {
        int[] done = Enumerable.Repeat(-1, 34).ToArray();
        // Marks every third index up to 30 as done, plus index 2. Column 1 then opens at index 1
        // and column 2 at index 5.
        for (int k = 0; k <= 30; k += 3) done[k] = 1;
        done[2] = 1;
        Run("missionsCompleted " + string.Join(",", done), "power0 1");
        string[] titles = Find("gameManager").GetComponent<missions>().GetTitles();
        // Column 0 gives this run no mission, so the other two move up to rows 5 and 6 and row 7
        // is left blank.
        Assert.Equal(titles[1], Title("pause", 5));
        Assert.Equal(titles[5], Title("pause", 6));
        Assert.Equal("", Title("pause", 7));
        // Using the one justice power completes mission 5 (see CheckMission(5) with only the first
        // power used). Only row 6 is ticked, in both panels.
        Do("send gameManager JusticePower", "send gameManager Pause");
        Assert.Equal(1, Stored()[5]);
        Assert.True(Tick("pause", 6));
        Assert.False(Tick("pause", 5) || Tick("pause", 7));
        Assert.True(Tick("gameOverUI", 6));
    }

    [Fact]
    public void Mission_rules()
    {
        var m = new GameObject("rules").AddComponent<missions>();
        // allPowers holds one count per power in index order, and missions 5, 11, 32 and 8 read it
        // differently.
        int[] none = new int[4], used = { 1, 0, 0, 0 }, all = { 1, 1, 1, 2 };
        Assert.True(m.CheckMission(0, money: 25));
        Assert.False(m.CheckMission(0, money: 24));
        Assert.True(m.CheckMission(3, totalMoney: 200));
        Assert.True(m.CheckMission(7, totalBribed: 100));
        Assert.False(m.CheckMission(2, killedNis: 4));
        Assert.True(m.CheckMission(5, allPowers: used));
        Assert.False(m.CheckMission(11, allPowers: used));
        Assert.False(m.CheckMission(32, allPowers: new[] { 1, 1, 1, 0 }));
        // Mission 32 needs all four counts to be non-zero: 1,1,1,0 fails and 1,1,1,2 passes.
        Assert.True(m.CheckMission(32, allPowers: all));
        Assert.False(m.CheckMission(8, allPowers: none));
        PlayerPrefsX.SetIntArray("missionsCompleted", new int[34]);
        // With no arguments, mission 8 passes once the stored completion array is all zeros.
        Assert.True(m.CheckMission(8));
        // Index 33 and index -1 fail even when every argument is large.
        Assert.False(m.CheckMission(33, 100, 5000, 100, 1000, 100, 100, all));
        Assert.False(m.CheckMission(-1, 100, 5000, 100, 1000, 100, 100, all));
    }

    [Fact]
    public void justice_shows_the_scale_and_sets_time_back_to_1()
    {
        Run("power0 2");
        Do("run 20");
        Assert.True(Time.timeScale > 1);
        Do("send gameManager JusticePower", "run 0.04");
        // Justice drops the sped-up scale back to 1, uses one of the two charges, and parents its
        // scale object to the camera.
        Assert.Equal(1, Time.timeScale, 2);
        Assert.Equal(1, Pref("power0"));
        GameObject scale = Find("justiceScale(Clone)");
        Assert.Equal(Cam, scale.transform.parent);
        Assert.Equal("justice", Sound(Find("gameManager")));
        Do("send gameManager JusticePower");
        // Spending the last charge hides the button.
        Assert.Equal(0, Pref("power0"));
        Assert.False(Find("btnJustice").activeInHierarchy);
    }

    [Fact]
    public void ghost_flies_Kris_with_Nestor_for_ghostTime()
    {
        Run("power1 1");
        // Puts Kris above the road first, so the flight starts in the air.
        Do("put Kris " + (Cam.position.x - 3) + " -1.5", "send gameManager GhostPower", "run 1");
        Assert.Equal(Kris.transform, Find("nestor(Clone)").transform.parent);
        Assert.True(KrisBody.GetBool("isFlying"));
        Assert.Equal(0, Kris.GetComponent<Rigidbody2D>().gravityScale);
        Do("run 5");
        // After about 6 s of flight, Nestor holds Kris between 0.5 and 0.9 high with no gravity.
        Assert.InRange(Kris.transform.position.y, 0.5f, 0.9f);
        Assert.False(Find("btnGhost").activeInHierarchy);
        Do("run 5");
        Assert.False(KrisBody.GetBool("isFlying"));
        // By 11 s the flight has ended, gravity is back at 1.3 and Nestor is gone.
        Assert.Equal(1.3f, Kris.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Null(GameObject.Find("nestor(Clone)"));
    }

    [Fact]
    public void frozen_freezes_the_enemies_for_20_seconds()
    {
        Run();
        GameObject first = RunUntil("Enemy");
        Do("send gameManager FrozenPower", "run 0.1");
        Assert.True(first.GetComponent<Animator>().GetBool("frozen"));
        Assert.NotNull(GameObject.Find("Penguin"));
        Assert.Equal(Cam, Find("snow(Clone)").transform.parent);
        int frozen = 0;
        // Tracks the enemies seen in the last step, so each new enemy is counted only in its first
        // step, and only if it arrives already frozen.
        var seen = new HashSet<GameObject>(GameObject.FindGameObjectsWithTag("enemy"));
        for (int i = 0; i < 200; i++)
        {
            Do("run 0.1");
            GameObject[] now = GameObject.FindGameObjectsWithTag("enemy");
            frozen += now.Count(e => !seen.Contains(e) && e.GetComponent<enemy>().EnemyState() == "Frozen");
            seen = new HashSet<GameObject>(now);
        }
        // Seed 5 gives exactly seven frozen arrivals in these 20 s. After 10 s more, the penguin
        // and snow are gone.
        Assert.Equal(7, frozen);
        Do("run 10");
        Assert.Null(GameObject.Find("Penguin"));
        Assert.Null(GameObject.Find("snow(Clone)"));
    }

    [Fact]
    public void Revive_ends_the_frozen_power_and_a_new_one_keeps_its_penguin_20_seconds()
    {
        Run("death2 1", "power2 2");
        Do("send gameManager FrozenPower", "run 0.5");
        Do("put Kris " + (Cam.position.x - 3) + " -6.5", "run 0.04");
        // The console output is kept, so exceptions logged during the revive and the second freeze
        // can be looked for.
        string said = Do("send gameManager Revive", "run 2", "send gameManager FrozenPower", "run 18");
        Assert.NotNull(GameObject.Find("Penguin"));
        said += Do("run 3");
        // The second penguin is still present after 18 s and gone after 21 s, so the revive
        // doesn't end it early.
        Assert.Null(GameObject.Find("Penguin"));
        Assert.DoesNotContain("Exception", said);
    }

    [Fact]
    public void kill_brings_Delira_who_shoots_the_next_five_and_leaves()
    {
        Run("power3 1");
        Do("send gameManager KillPower", "run 0.5");
        GameObject delira = Find("Delira");
        AudioSource gun = delira.GetComponent<AudioSource>();
        Assert.Equal(Cam, delira.transform.parent);
        Assert.False(Find("btnKill").activeInHierarchy);
        // While Delira is on screen, ghost is refused: no Nestor appears.
        Do("send gameManager GhostPower", "run 0.1");
        Assert.Null(GameObject.Find("nestor(Clone)"));
        var prizes = new HashSet<GameObject>();
        string shot = null;
        // Polls for up to 60 s until Delira leaves. It collects every effect object seen, and
        // records the gun sound at any step it was last played.
        for (int i = 0; i < 600 && GameObject.Find("Delira") != null; i++)
        {
            Do("run 0.1");
            prizes.UnionWith(GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "effect(Clone)"));
            if (gun.lastPlayed == "bang") shot = "bang";
        }
        Assert.Equal("bang", shot);
        Assert.True(prizes.Count >= 5);
        Assert.Null(GameObject.Find("Delira"));
        // Once Delira has left, ghost works again.
        Do("send gameManager GhostPower", "run 0.1");
        Assert.NotNull(GameObject.Find("nestor(Clone)"));
    }

    [Fact]
    public void Only_one_of_ghost_frozen_and_kill_at_a_time()
    {
        Run("power1 1", "power2 1", "power3 1");
        // Frozen goes first, so ghost and kill are refused and their charges stay at 1.
        Do("send gameManager FrozenPower", "send gameManager GhostPower", "send gameManager KillPower", "run 0.1");
        Assert.Equal(1, Pref("power1"));
        Assert.Equal(1, Pref("power3"));
        Assert.Null(GameObject.Find("nestor(Clone)"));
        // After the 20 s freeze, ghost is accepted and its charge drops to 0.
        Do("run 20.1", "send gameManager GhostPower", "run 0.1");
        Assert.Equal(0, Pref("power1"));
        Assert.NotNull(GameObject.Find("nestor(Clone)"));
    }

    [Fact]
    public void a_briefcase_adds_the_first_power_at_0_and_VIP_fills_all()
    {
        Run("power0 3", "power1 0", "power2 1", "power3 0");
        Assert.False(Find("btnGhost").activeInHierarchy);
        // Polls for up to 125 s for a briefcase.
        RunUntil("briefcase", 125);
        Do("send Kris OnTriggerEnter2D briefcase", "run 0.1");
        // The briefcase fills the lowest-indexed power at 0 (power1) and leaves power3 at 0.
        Assert.Equal(1, Pref("power1"));
        Assert.Equal(0, Pref("power3"));
        Assert.True(Find("btnGhost").activeInHierarchy);
        Assert.Null(GameObject.Find("briefcase"));
        // A VIP run starts with all four powers at 3 and the widowHead sprite on Kris.
        Run("VIPPlayer 1");
        for (int i = 0; i < 4; i++) Assert.Equal(3, Pref("power" + i));
        Assert.Equal("widowHead", Kris.transform.GetChild(0).GetChild(0).GetComponent<tk2dSprite>().CurrentSprite.name);
    }

    [Fact]
    public void Power_stock_is_capped_at_3_and_the_holder_leaves_when_all_are_spent()
    {
        Run("power0 3", "power1 3", "power2 3", "power3 1");
        // AddPower 0 leaves power0 at its cap of 3, and AddPower 3 raises power3 from 1 to 2.
        Do("send gameManager AddPower 0", "send gameManager AddPower -1", "send gameManager AddPower 3");
        Assert.Equal(3, Pref("power0"));
        Assert.Equal(2, Pref("power3"));
        Run("power0 1");
        float y = Find("powerHolder").transform.position.y;
        Do("send gameManager JusticePower", "run 1.1");
        // Spending the only charge moves the power holder down by 2 within 1.1 s.
        Assert.Equal(y - 2, Find("powerHolder").transform.position.y, 2);
    }

    [Fact]
    public void vultures_from_60_seconds_and_taps_on_them()
    {
        Run();
        Do("run 50");
        Assert.Null(GameObject.Find("Nis"));
        // No vulture shows up in the first 50 s. Screaming polls up to 60 s more.
        GameObject vulture = Screaming(60);
        Assert.Equal("nisman1", Sound(vulture));
        // The first scream plays the first clip and moves the stored index on to 1.
        Assert.Equal(1, Pref("nismanIndex"));
        // Tapping the vulture plays its sound and spawns an effect, without a jump.
        Do("send Nis OnMouseDown", "tap", "run 0.04");
        Assert.Equal("vulture", Sound(Kris));
        Assert.False(KrisBody.GetBool("isJumping"));
        Assert.NotNull(GameObject.Find("effect(Clone)"));
        Do("run 0.1");
        // Uses == instead of Assert.Null, since Unity's == treats a destroyed object as null even
        // though the reference stays set.
        Assert.True(vulture == null);
        // Reads the private kill counter through reflection.
        Assert.Equal(1, Field<int>(Find("gameManager").GetComponent<gameManager>(), "killedNis"));
    }

    [Fact]
    public void Vulture_screams_cycle_through_three_clips()
    {
        Run("nismanIndex 2");
        GameObject vulture = Screaming(120);
        // The index starts at 2, so this scream plays the third clip and wraps the index to 0.
        Assert.Equal("nisman3", Sound(vulture));
        Assert.Equal(0, Pref("nismanIndex"));
    }

    [Fact]
    public void Lanota_every_30_seconds_and_a_tap_removes_it_without_a_jump()
    {
        Run();
        Do("run 27");
        Assert.Null(GameObject.Find("Lanota"));
        GameObject lanota = RunUntil("Lanota", 3);
        // Lanota doesn't appear in the first 27 s. It appears within 3 s more, at about 7.5 ahead
        // of the camera.
        Assert.Equal(Cam.position.x + 7.5f, lanota.transform.position.x, 0);
        Do("send Lanota OnMouseDown", "tap", "run 0.04");
        // Tapping Lanota removes it without a jump, and another one appears within the next 30 s.
        Assert.True(lanota == null);
        Assert.False(KrisBody.GetBool("isJumping"));
        Do("run 30");
        Assert.NotNull(GameObject.Find("Lanota"));
    }
}
