/*
 * Checks sharing from death scenes and the paid store. Each test starts a scene through Play,
 * sends commands to the scene's managers, and checks the printed log for login, posting and
 * payment messages. It then reads PlayerPrefs for the rewards paid out. Controllers counts store
 * controller objects, so the tests can check that leaving and reloading the store keeps exactly
 * one.
 */
using System.Linq;
using Soomla.Profile;
using UnityEngine;
using Xunit;
using static Play;

public class StoreTests
{
    static int Controllers() { return GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "storeController"); }

    [Fact]
    public void share_from_a_death_scene_logs_in_posts_and_pays_once()
    {
        Start("main", "Total Money 5");
        // Waits 31 s in the death scene before sharing.
        Do("run 0.1", "load death3", "run 31");
        string output = Do("send death3 ShareFacebookVideo", "run 0.1");
        Assert.Contains("logged in to FACEBOOK", output);
        Assert.Contains("story on FACEBOOK", output);
        Do("run 1");
        // The share pays 150 once: Total Money goes from 5 to 155, and the share button hides.
        Assert.Equal(155, Pref("Total Money"));
        Assert.Equal("money", Find("death3").GetComponent<AudioSource>().lastPlayed);
        Assert.False(Find("btnShare").activeInHierarchy);
        Assert.Equal(0, Pref("socialSuccess"));
        Assert.Equal(0, Pref("loginSuccess"));
    }

    [Fact]
    public void real_store_makes_one_kept_controller_and_buys_nothing_unpaid()
    {
        Start("realStore", "Total Money 5");
        Do("run 0.6");
        Assert.Equal(1, Controllers());
        Assert.True(Soomla.Store.SoomlaStore.Initialized);
        Assert.Equal(1, Find("Panel").transform.localScale.x, 3);
        for (int i = 1; i <= 3; i++)
        {
            // Each unpaid purchase prints a message and leaves purchasedItem set to that item's
            // number, with no coins and no VIP.
            Assert.Contains("not paid", Do("send realStoreManager BuyItem" + i));
            Assert.Equal(i, Pref("purchasedItem"));
        }
        Assert.Equal(5, Pref("Total Money"));
        Assert.Equal(0, Pref("VIPPlayer"));
        Do("send realStoreManager Back", "run 0.1");
        Assert.Equal("store", Scene);
        Assert.Equal(1, Controllers());
        Do("load realStore", "run 0.5");
        Assert.Equal(1, Controllers());
    }

    [Fact]
    public void a_paid_purchase_gives_its_reward()
    {
        Start("realStore", "Total Money 5");
        Do("run 0.1");
        // From here on purchases are paid. BuyItem2 adds 2000 and clears purchasedItem, BuyItem3
        // adds 800, and BuyItem1 sets VIP without adding coins.
        Soomla.Store.SoomlaStore.PayInThisTest();
        Do("send realStoreManager BuyItem2");
        Assert.Equal(2005, Pref("Total Money"));
        Assert.Equal(0, Pref("purchasedItem"));
        Do("send realStoreManager BuyItem3");
        Assert.Equal(2805, Pref("Total Money"));
        Do("send realStoreManager BuyItem1");
        Assert.Equal(1, Pref("VIPPlayer"));
        Assert.Equal(2805, Pref("Total Money"));
    }

    [Fact]
    public void share_video_posts_only_when_logged_in()
    {
        Start("game", "death2 1");
        // death2 is already set, so the fall opens the panel holding the share button.
        Do("run 0.1", "put Kris 0 -7", "run 0.1");
        Assert.True(Find("btnShare").activeInHierarchy);
        // With no login, sharing prints nothing.
        Assert.Equal("", Do("send btnShare ShareFacebookVideo"));
        Assert.False(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK));
        SoomlaProfile.Login(Provider.FACEBOOK);
        Assert.Contains("story on FACEBOOK: Krisis", Do("send btnShare ShareFacebookVideo"));
    }
}
