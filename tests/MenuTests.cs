/*
 * Drives the menu-side scenes through the shared Play helpers: the disclaimer, main menu,
 * instructions, missions, unlocks gallery, team credits and config. Each test opens a scene with
 * preference values, sends button methods to manager objects by name, and checks which scene is
 * loaded next, which objects are active, where they sit and what preferences remain. Waits within
 * a test add up in the same way as in the cutscene tests, and Do also returns console output,
 * which the tests search for markers such as "[ad]" and "Application.Quit".
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// All three helpers resolve the object through Find, so a missing or inactive object fails the
    /// test with a null reference rather than reading false.
    /// </summary>
    static float X(string name) { return Find(name).transform.position.x; }
    static float Y(string name) { return Find(name).transform.position.y; }
    static bool Active(string name) { return Find(name).activeInHierarchy; }

    [Fact]
    public void disclaimer_loads_main_after_3_seconds()
    {
        Host.Start("disclaimer");
        Do("run 2.9");
        Assert.Equal("disclaimer", Scene);
        // The scene is still the disclaimer at 2.9 seconds and is main at 3.1 seconds.
        Do("run 0.2");
        Assert.Equal("main", Scene);
    }

    [Fact]
    public void main_menu_opens_with_the_disclaimer_the_first_time()
    {
        Start("main", "newUnlock 0");
        string output = Do("run 5", "load main", "run 5");
        // In the pattern the dot matches any character, and over two loads of main the message may
        // appear at most once.
        Assert.True(Regex.Matches(output, "profile. initialized").Count <= 1);
        Assert.True(Find("mainMenu").GetComponent<socialSharing>().ShowState());
        Assert.True(Active("disclaimer"));
        Assert.Equal(0, Y("disclaimer"), 2);
        Assert.Equal(1, Find("Characters").transform.localScale.x);
        Assert.Equal(2.52f, Y("Logo"), 2);
        // The first four menu children line up at x -0.47 and the fifth at x 1.5, to two decimals.
        for (int i = 0; i < 4; i++) Assert.Equal(-0.47f, Find("menu").transform.GetChild(i).position.x, 2);
        Assert.Equal(1.5f, Find("menu").transform.GetChild(4).position.x, 2);
        Assert.False(Active("exit"));
        Assert.False(Active("btnAtention"));
        // init stays 0 while the first-time disclaimer is on screen.
        Assert.Equal(0, Pref("init"));
    }

    [Fact]
    public void back_from_a_screen_skips_the_disclaimer_and_a_new_unlock_shows_the_mark()
    {
        // init 1 skips the disclaimer, and newUnlock 1 turns on the attention mark.
        Start("main", "init 1", "newUnlock 1");
        Do("run 2");
        Assert.False(Active("disclaimer"));
        Assert.True(Active("btnAtention"));
        Assert.Equal(2.52f, Y("Logo"), 2);
    }

    [Theory]
    [InlineData("Play", "0", "instructions")]
    [InlineData("Play", "1", "game")]
    [InlineData("Store", "1", "store")]
    [InlineData("Missions", "1", "missions")]
    [InlineData("Instructions", "1", "instructions")]
    [InlineData("Unlocks", "1", "unlocks")]
    [InlineData("Team", "1", "team")]
    [InlineData("Config", "1", "config")]
    public void menu_buttons_load_their_scene(string button, string firstTime, string scene)
    {
        // Play sends a player with firstTime 0 to the instructions and a player with firstTime 1
        // straight to the game.
        Start("main", "firstTime " + firstTime);
        Do("run 0.1", "send mainMenu " + button, "run 0.1");
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void escape_asks_before_quitting()
    {
        Start("main");
        Do("run 1", "key Escape", "run 0.1");
        Assert.True(Active("exit"));
        Assert.False(Active("menu"));
        Do("send mainMenu CancelExit");
        Assert.False(Active("exit"));
        Assert.True(Active("menu"));
        Assert.Contains("Application.Quit", Do("send mainMenu Exit"));
        Do("send mainMenu HideThanks", "run 1.1");
        // Within 1.1 seconds, HideThanks moves the thanks panel to y 7.
        Assert.Equal(7, Y("thanks"), 2);
    }

    [Fact]
    public void instructions_step_through_the_slides()
    {
        Start("instructions");
        Do("run 0.1");
        Assert.True(Active("slide1"));
        Assert.False(Active("slide2") || Active("btnBack") || Active("btnPlay"));
        // Opening the instructions sets firstTime to 1, so Play then goes straight to the game.
        Assert.Equal(1, Pref("firstTime"));
        Do("send instructionsManager Next");
        Assert.True(Active("slide2") && Active("btnBack"));
        Assert.False(Active("slide1") || Active("btnPlay"));
        Do("send instructionsManager Next", "send instructionsManager Next");
        Assert.True(Active("slide4") && Active("btnPlay"));
        Do("send instructionsManager Previous");
        Assert.True(Active("slide3") && Active("btnBack"));
        Assert.False(Active("btnPlay"));
        Do("send instructionsManager MainMenu", "run 0.1");
        Assert.Equal("main", Scene);
        Assert.False(Active("disclaimer"));
        Start("instructions");
        Do("run 0.1", "send instructionsManager StartGame", "run 0.1");
        Assert.Equal("intro", Scene);
    }

    [Fact]
    public void Instruction_buttons_hold_at_the_first_and_last_slide()
    {
        Start("instructions");
        Do("run 0.1", "send instructionsManager Previous");
        Assert.True(Active("slide1"));
        Assert.False(Active("btnBack"));
        // Four Next steps from slide 1 would pass slide 4, so the last one must hold there.
        Do("send instructionsManager Next", "send instructionsManager Next", "send instructionsManager Next", "send instructionsManager Next");
        Assert.True(Active("slide4") && Active("btnPlay") && Active("btnBack"));
        Do("send instructionsManager Previous", "send instructionsManager Previous", "send instructionsManager Previous");
        Assert.True(Active("slide1"));
        Assert.False(Active("btnBack") || Active("btnPlay"));
    }

    [Fact]
    public void missions_screen_lists_33_missions_and_ticks_the_done_ones()
    {
        // The list has 34 values for 33 rows. Rows 0 and 3 hold 1 and 2 and are ticked, while 0
        // and -1 leave a row unticked.
        Start("missions", "missionsCompleted 1,0,-1,2" + string.Concat(Enumerable.Repeat(",-1", 30)));
        Do("run 2");
        Transform content = Find("Content").transform;
        Assert.Equal(33, content.childCount);
        string[] titles = Find("missionsManager").GetComponent<missions>().GetTitles();
        for (int i = 0; i < 33; i++)
        {
            Transform row = content.GetChild(i).GetChild(0);
            Assert.Equal(titles[i], row.GetChild(0).GetComponent<tk2dTextMesh>().text);
            // Row i sits at y 2.4 - i, so row 32 sits at -29.6.
            Assert.Equal(2.4f - i, content.GetChild(i).position.y, 3);
            Assert.Equal(i == 0 || i == 3, row.GetChild(1).gameObject.activeInHierarchy);
        }
        // Reset is only sent here. Its effect is not checked.
        Do("send missionsManager Reset");
        Do("send missionsManager Back", "run 0.1");
        Assert.Equal("main", Scene);
        Assert.False(Active("disclaimer"));
        // The game's pause panel shows the first three mission titles from the same list.
        Do("load game", "run 0.1");
        for (int i = 0; i < 3; i++)
            Assert.Equal(titles[i], Text("pause/mission" + (i + 1) + "/panel/title"));
    }

    [Fact]
    public void unlocks_gallery_plays_unlocked_entries_after_an_ad()
    {
        // Entries 0, 2 and 5 are unlocked, so only they get the panelPowerUps sprite and a red
        // value of 1.
        Start("unlocks", "unlocks 1,0,1,0,0,1", "newUnlock 1");
        Do("run 2");
        Assert.Equal(0, Pref("newUnlock"));
        for (int i = 0; i < 6; i++)
        {
            bool open = i == 0 || i == 2 || i == 5;
            Transform entry = Find("Content").transform.GetChild(i);
            Assert.Equal(open, entry.GetChild(0).GetComponent<tk2dSlicedSprite>().CurrentSprite.name == "panelPowerUps");
            Assert.Equal(open, entry.GetChild(1).GetComponent<tk2dTextMesh>().color.r == 1f);
        }
        // Locked entry 1 does nothing, while unlocked entry 2 shows an ad and then plays death2.
        Assert.DoesNotContain("[ad]", Do("send unlock1 GetUnlock", "run 0.1"));
        Assert.Equal("unlocks", Scene);
        Assert.Contains("[ad] shown", Do("send unlock2 GetUnlock", "run 0.1"));
        Assert.Equal("death2", Scene);
        Start("unlocks");
        Do("run 0.1", "send sceneManager Back", "run 0.1");
        Assert.Equal("main", Scene);
    }

    [Theory]
    [InlineData(0, "intro")]
    [InlineData(5, "win")]
    public void Unlocked_entry_for_a_VIP_plays_without_an_ad(int entry, string scene)
    {
        // A VIP plays the entry with no ad, and gamesWithoutAds stays at 4.
        Start("unlocks", "unlocks 1,1,1,1,1,1", "VIPPlayer 1", "gamesWithoutAds 4");
        Assert.DoesNotContain("[ad]", Do("run 0.1", "send unlock" + entry + " GetUnlock", "run 0.1"));
        Assert.Equal(scene, Scene);
        Assert.Equal(4, Pref("gamesWithoutAds"));
    }

    [Fact]
    public void team_credits_slide_in_pairs()
    {
        Start("team");
        // At 1.65 seconds only credit1 has reached x 0, and by 4.15 seconds all eight have.
        Do("run 1.65");
        Assert.Equal(0, X("credit1"), 2);
        Assert.NotEqual(0, X("credit2"), 2);
        Assert.NotEqual(0, X("credit3"), 2);
        Do("run 2.5");
        for (int i = 1; i <= 8; i++) Assert.Equal(0, X("credit" + i), 2);
        Do("send team BackToMenu", "run 0.1");
        Assert.Equal("main", Scene);
    }

    [Fact]
    public void config_resets_the_game()
    {
        Start("config", "Total Money 5000", "power1 3", "firstTime 1");
        Do("run 0.1", "send configManager ResetGame");
        // After a reset exactly four preferences remain: Total Money 100, lastFacebook -1,
        // lastTwitter -1 and firstTime 0.
        Assert.Equal(4, StandInEngine.Prefs.Count());
        Assert.Equal(100, Pref("Total Money"));
        Assert.Equal(-1, Pref("lastFacebook"));
        Assert.Equal(-1, Pref("lastTwitter"));
        Assert.Equal(0, Pref("firstTime"));
        Do("send configManager BackToMenu", "run 0.1");
        Assert.Equal("main", Scene);
    }
}
