/*
 * Plays each cutscene scene (the intro, the four death scenes and the win ending) through the
 * shared Play helpers and checks what it shows over time. Start opens a scene with preference
 * values given as "key value" strings, and Do runs steps such as "run <seconds>", "send <object>
 * <method>", "load <scene>" and "key <name>". The waits in one test add up, so a check after runs
 * of 0.1 and 15 looks at the scene 15.1 seconds in. The asserts read bubble texts, animator flags,
 * the last sound an AudioSource recorded, preferences and the current Scene.
 */
using UnityEngine;
using Xunit;
using static Play;

public class CutsceneTests
{
    /// <summary>
    /// An animator flag that was never set reads false, so a false assert also passes when the
    /// scene never touched that flag.
    /// </summary>
    static bool Flag(string name, string flag) { return Find(name).GetComponent<Animator>().GetBool(flag); }
    static string Sound(string name) { return Find(name).GetComponent<AudioSource>().lastPlayed; }
    /// <summary>
    /// The intro owns index 0 of this array and the win ending owns index 5.
    /// </summary>
    static int[] Unlocks() { return PlayerPrefsX.GetIntArray("unlocks", 0, 20); }

    [Fact]
    public void intro_speech_then_riot_then_game()
    {
        // newUnlock starts at 0 so the 1 read after the first tenth of a second can only come from
        // the intro itself.
        Start("intro", "newUnlock 0");
        Do("run 0.1");
        Assert.Equal(1, Unlocks()[0]);
        Assert.Equal(1, Pref("newUnlock"));
        Assert.StartsWith("Argenzuelos", Text("bubble"));
        Do("run 15");
        Assert.StartsWith("No, no", Text("bubble"));
        Do("run 11");
        Assert.StartsWith("¿Ustedes", Text("bubble"));
        // At 38.2 seconds only the first enemy is angry, and by 45.2 seconds all seven are.
        Do("run 12.1");
        Transform enemies = Find("Enemies").transform;
        Assert.True(enemies.GetChild(0).GetComponent<Animator>().GetBool("isAngry"));
        Assert.False(enemies.GetChild(1).GetComponent<Animator>().GetBool("isAngry"));
        Do("run 7");
        Assert.StartsWith("Se pudrió", Text("bubble"));
        for (int i = 0; i < 7; i++) Assert.True(enemies.GetChild(i).GetComponent<Animator>().GetBool("isAngry"));
        Do("run 4");
        Assert.True(Flag("krisis", "run"));
        Do("run 3.7");
        for (int i = 0; i < 7; i++)
        {
            Assert.True(enemies.GetChild(i).GetComponent<Animator>().GetBool("run"));
            // This subtracts i - 7 from each enemy's x, so the accepted shift runs from about 2.16
            // to 2.84 (14 * 2.9 / 18 - 0.1 up to 17 * 2.9 / 18 + 0.1).
            float moved = enemies.GetChild(i).position.x - (i - 7);
            Assert.InRange(moved, 14 * 2.9f / 18 - 0.1f, 17 * 2.9f / 18 + 0.1f);
        }
        // At 52.9 seconds the intro is still playing, and by 53.1 seconds the game scene has been
        // loaded.
        Assert.Equal("intro", Scene);
        Do("run 0.2");
        Assert.Equal("game", Scene);
        // A second start checks that StartGame skips the rest of the intro.
        Start("intro");
        Do("run 1", "send introManager StartGame", "run 0.1");
        Assert.Equal("game", Scene);
    }

    [Theory]
    [InlineData("death1", 8.5f)]
    [InlineData("death2", 21f)]
    [InlineData("death3", 30.5f)]
    [InlineData("death4", 10f)]
    public void death_scene_plays_to_its_panel_and_leaves_by_its_buttons(string scene, float panel)
    {
        // A starting balance of 7 must read 107 once the panel shows, and still 107 after leaving
        // for the menu.
        Start(scene, "Total Money 7");
        // For death1 the panel is hidden at 8.3 seconds and shown at 8.6 seconds, so it appears
        // within 0.1 seconds before its listed time or 0.1 seconds after it.
        Do("run " + (panel - 0.2f));
        Assert.False(Find("gameOverUI").activeInHierarchy);
        Do("run 0.3");
        Assert.True(Find("gameOverUI").activeInHierarchy);
        // death2 plays its game-over sound on the voiceManager object, and the other scenes play
        // it on the scene object itself.
        Assert.Equal("gameOver", Sound(scene == "death2" ? "voiceManager" : scene));
        Assert.Equal(107, Pref("Total Money"));
        // The first Restart stays in the scene and shows firstDieUI. The second Restart loads the
        // game.
        Do("send " + scene + " Restart", "run 0.1");
        Assert.Equal(scene, Scene);
        Assert.True(Find("firstDieUI").activeInHierarchy);
        Assert.False(Find("gameOverUI").activeInHierarchy);
        Do("send " + scene + " Restart", "run 0.1");
        Assert.Equal("game", Scene);
        Do("load " + scene, "run 0.1", "send " + scene + " MainMenu", "run 0.1");
        Assert.Equal("main", Scene);
        Assert.Equal(107, Pref("Total Money"));
        Do("load " + scene, "run 0.1", "send " + scene + " Store", "run 0.1");
        Assert.Equal("store", Scene);
    }

    [Fact]
    public void death1_hits_then_the_enemy_wins()
    {
        Start("death1");
        // The cumulative times are 1.6 seconds for hit1, 3.6 seconds for hit3 and 4.6 seconds for
        // the enemy's happy flag.
        Do("run 1.6");
        Assert.Equal("hit1", Sound("death1"));
        Assert.True(Find("hit1(Clone)").activeInHierarchy);
        Do("run 2");
        Assert.Equal("hit3", Sound("death1"));
        Do("run 1");
        Assert.True(Flag("Enemy", "happy"));
        Assert.True(Find("Kris").transform.GetChild(0).GetComponent<Animator>().GetBool("defeated"));
    }

    [Fact]
    public void death2_party()
    {
        Start("death2");
        Do("run 3.1");
        Assert.True(Find("bubble").activeInHierarchy && Flag("chaveta", "talk"));
        Assert.StartsWith("¡Al fin", Text("text"));
        // By 12.1 seconds the party has started, and by 19.6 seconds nestor can no longer be found
        // by name.
        Do("run 9");
        Assert.True(Flag("chaveta", "dance") && Flag("kris", "dance"));
        Assert.True(Find("devil").activeInHierarchy && Find("ball").activeInHierarchy && Find("nestor").activeInHierarchy);
        Assert.False(Find("bubble").activeInHierarchy);
        Assert.Equal("music", Sound("death2"));
        Do("run 7.5");
        Assert.Null(Find("nestor"));
    }

    [Fact]
    public void death3_dialogue_turns_the_bubble_to_each_speaker()
    {
        Start("death3");
        tk2dSlicedSprite bubble = null;
        // The lines land at 1.1, 6.1, 12.1 and 16.1 seconds. Even lines belong to Krisis, with the
        // bubble flipped and the text green at 0.7, and odd lines belong to Nisman.
        float[] at = { 1.1f, 5, 6, 4 };
        string[] lines = { "¿Cómo", "No pudiste", "¿Y mi juez", "Las escondió" };
        for (int i = 0; i < 4; i++)
        {
            Do("run " + at[i]);
            bubble = Find("bubble").GetComponent<tk2dSlicedSprite>();
            bool krisis = i % 2 == 0;
            Assert.StartsWith(lines[i], Text("text"));
            Assert.Equal(krisis, bubble.FlipX);
            Assert.Equal(krisis ? 0.7f : 1f, Find("text").GetComponent<tk2dTextMesh>().color.g);
            Assert.Equal(!krisis, Flag("Nisman", "talk"));
            Assert.Equal("dialog" + (i + 1), Sound("death3"));
        }
        Assert.Equal(1250, bubble.dimensions.x);
        Assert.Equal(-0.18f, Find("text").transform.localPosition.y);
    }

    [Fact]
    public void death4_one_line()
    {
        Start("death4");
        Do("run 1.1");
        Assert.True(Find("bubble").activeInHierarchy);
        Assert.StartsWith("Te mandé", Text("text"));
        Assert.Equal("line", Sound("death4"));
        Do("run 9");
        Assert.False(Find("bubble").activeInHierarchy);
    }

    [Fact]
    public void win_dialogue_then_back_button()
    {
        Start("win", "newUnlock 0");
        Do("run 0.1");
        Assert.Equal(1, Unlocks()[5]);
        Assert.Equal(1, Pref("newUnlock"));
        // The lines land at 8.1, 16.6, 24.1, 36.1, 40.6, 47.1, 57.1 and 67.6 seconds, and odd
        // lines belong to Krisis.
        float[] at = { 8, 8.5f, 7.5f, 12, 4.5f, 6.5f, 10, 10.5f };
        string[] lines = { "Qué bueno", "Fidel, pero", "Pero, mi Reina", "Y entonces", "¡Pues", "Usted sí", "No se preocupe", "¡CUATRO" };
        for (int i = 0; i < 8; i++)
        {
            Do("run " + at[i]);
            bool krisis = i % 2 == 1;
            Assert.StartsWith(lines[i], Text("text"));
            Assert.Equal(krisis ? 0.7f : 1f, Find("text").GetComponent<tk2dTextMesh>().color.g);
            Assert.Equal(krisis && i < 7, Find("bubble").GetComponent<tk2dSlicedSprite>().FlipX);
            Assert.True(Flag(krisis ? "krisis" : "fidel", "talk"));
        }
        Assert.True(Find("text").GetComponent<tk2dTextMesh>().useGradient);
        Do("run 6");
        Assert.Equal(-2.7f, Find("btnBack").transform.position.y, 2);
        Do("send win BackMainMenu", "run 0.1");
        Assert.Equal("main", Scene);
    }

    [Fact]
    public void Win_unlocks_only_the_first_time()
    {
        // Index 5 is already 1, so the win ending must leave newUnlock at 0.
        Start("win", "unlocks 0,0,0,0,0,1", "newUnlock 0");
        Do("run 0.1");
        Assert.Equal(0, Pref("newUnlock"));
    }
}
