/*
 * Plays both scenes through the example host. Each test clears PlayerPrefs, sets the keys it needs
 * and boots the garage, then calls Vehicle_selection's methods directly or sends commands through
 * Example.Run. It then checks panels, prefs and the ad and store stubs. Booting rebuilds the
 * objects, but Time.time and other static fields carry over from test to test. That is why waits
 * are counted from the current game time, and why tests that change a static field such as
 * Show_AIP set it back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's scenes and plays them: scripts' methods as button presses, then frames.</summary>
public class GameTests
{
    /// <summary>
    /// DeleteAll comes first so keys left by an earlier test are gone. The given keys are then
    /// stored before Boot, so the scripts read them when the scene wakes. Boot(null) keeps the
    /// prefs in memory only and writes no file.
    /// </summary>
    static Vehicle_selection Garage(params (string key, int value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var p in prefs)
            PlayerPrefs.SetInt(p.key, p.value);
        Example.Boot(null);
        return Vehicle_selection.instance;
    }

    /// <summary>
    /// Runs round(seconds × 30) frames, and always at least one. For example, 5.1 s is 153 frames
    /// and 0 s is a single frame.
    /// </summary>
    static void Wait(float seconds)
    {
        Example.Run("wait " + seconds);
    }

    [Fact]
    public void Garage_start_shows_the_saved_car_then_the_menu_with_ads_unless_stopped()
    {
        Vehicle_selection v = Garage(("Player No", 2));
        Assert.True(v.cars_in_garage[2].activeSelf);
        Assert.False(v.cars_in_garage[0].activeSelf);
        Assert.True(v.DummyLoading.activeSelf);
        Assert.True(AdmobManager.instance.bannerShown);
        Assert.True(AdmobManager.instance.interstitialLoaded);
        // 5.1 s is 153 frames, enough for the dummy loading screen to give way to the main menu.
        Wait(5.1f);
        Assert.False(v.DummyLoading.activeSelf);
        Assert.True(v.MainMenuPanel.activeInHierarchy);

        // With "Stop Ads" set, a fresh boot requests no banner, but the interstitial is still
        // loaded.
        Garage(("Stop Ads", 1));
        Assert.False(AdmobManager.instance.bannerShown);
        Assert.True(AdmobManager.instance.interstitialLoaded);
    }

    [Fact]
    public void Screens_follow_the_buttons_and_Back_walks_back_one_screen()
    {
        Vehicle_selection v = Garage();
        v.Menu_To_Garage();
        v.garage_to_Level();
        Assert.True(v.LevelSelectionPanel.activeSelf);
        Assert.False(v.VehicleSelectionPanel.activeSelf);
        // Each Escape runs one frame with Input.key set and steps back one screen: level
        // selection, then garage, then the menu. From the menu it opens the quit panel, and the
        // next Escape closes it again.
        Example.Run("Escape");
        Assert.True(v.VehicleSelectionPanel.activeSelf);
        Assert.False(v.LevelSelectionPanel.activeSelf);
        Example.Run("Escape");
        Assert.True(v.MainMenuPanel.activeSelf);
        Assert.False(v.VehicleSelectionPanel.activeSelf);
        Example.Run("Escape");
        Assert.True(v.QuitPanel.activeSelf);
        Example.Run("Escape");
        Assert.False(v.QuitPanel.activeSelf);
        // While the loading screen shows, Escape leaves the quit panel closed.
        v.Loading.SetActive(true);
        Example.Run("Escape");
        Assert.False(v.QuitPanel.activeSelf);
    }

    [Fact]
    public void Quit_panel_quits_and_opens_the_store_page()
    {
        Vehicle_selection v = Garage();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // The console is redirected because the stub's Application.OpenURL only prints the link.
        // The finally block restores the console even if RateUs throws.
        Console.SetOut(output);
        try
        {
            v.RateUs();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("play.google.com/store/apps/details", output.ToString());
        // QuitAsked is static and may still be set from an earlier run, so it is cleared to make
        // the assertion depend on this call alone.
        Engine.QuitAsked = false;
        v.Quit_Yes();
        Assert.True(Engine.QuitAsked);
    }

    [Fact]
    public void Browsing_wraps_around_and_the_price_follows_the_car()
    {
        Vehicle_selection v = Garage(("buyCar2", 1));
        v.Menu_To_Garage();
        // Previous from the first car wraps round to the last one, index 9.
        v.Previous();
        Assert.True(v.cars_in_garage[9].activeSelf);
        Assert.False(v.cars_in_garage[0].activeSelf);
        Assert.Equal("22500", v.Price_text.text);
        Assert.True(v.buy_button.activeSelf);
        Assert.False(v.car_select_button.activeSelf);
        v.Next();
        Assert.True(v.cars_in_garage[0].activeSelf);
        Assert.Equal("Free", v.Price_text.text);
        Assert.True(v.car_select_button.activeSelf);
        // With "buyCar2" = 1, the second car is owned, so the buy button hides and the select
        // button shows.
        v.Next();
        Assert.Equal("O", v.Price_text.text);
        Assert.False(v.buy_button.activeSelf);
        Assert.True(v.car_select_button.activeSelf);
    }

    [Fact]
    public void Buying_with_coins_unlocks_the_car_or_warns_and_takes_nothing()
    {
        // The first purchase takes 2500 coins: 3000 − 2500 = 500. The next car costs more than the
        // 500 left, so only the warning appears and nothing is taken.
        Vehicle_selection v = Garage(("Coins", 3000));
        v.Menu_To_Garage();
        v.Next();
        v.Purchase_vehical();
        Assert.Equal(1, PlayerPrefs.GetInt("buyCar2"));
        Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
        Assert.True(v.car_select_button.activeSelf);
        Assert.False(v.not_enough_cash.activeSelf);

        v.Next();
        v.Purchase_vehical();
        Assert.True(v.not_enough_cash.activeSelf);
        Assert.Equal("You don't have enough cash.", v.not_enough_cash.GetComponent<UnityEngine.UI.Text>().text);
        // The warning is still up at 2.4 s and gone by 2.6 s.
        Wait(2.4f);
        Assert.True(v.not_enough_cash.activeSelf);
        Wait(0.2f);
        Assert.False(v.not_enough_cash.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("buyCar3"));
        Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void Store_purchase_asks_for_the_product_and_unlocks_only_when_paid()
    {
        Vehicle_selection v = Garage();
        // Show_AIP is a static switch. It is reset in the finally block so later tests see the
        // store button hidden again.
        Vehicle_selection.Show_AIP = true;
        try
        {
            v.Menu_To_Garage();
            v.Next();
            v.Next();
            Assert.True(v.IAP.activeSelf);
            // The GoogleIAB stub records the SKU but never reports a payment. The car stays locked
            // until Iap_Purchase_Complete is called by hand below, which also sets "Stop Ads" and
            // hides the banner.
            v.Purchase_vehical_Via_InApp();
            Assert.Equal("3.plane", GoogleIAB.Instance().Requests.Last());
            Assert.Equal(0, PlayerPrefs.GetInt("buyCar3"));
            Assert.True(v.IAP.activeSelf);

            v.Iap_Purchase_Complete();
            Assert.Equal(1, PlayerPrefs.GetInt("buyCar3"));
            Assert.Equal(1, PlayerPrefs.GetInt("Stop Ads"));
            Assert.False(AdmobManager.instance.bannerShown);
            Assert.False(v.IAP.activeSelf);
            Assert.True(v.car_select_button.activeSelf);
        }
        finally
        {
            Vehicle_selection.Show_AIP = false;
        }
    }

    [Fact]
    public void Stat_bars_ease_to_the_shown_cars_figures()
    {
        Vehicle_selection v = Garage();
        v.Menu_To_Garage();
        v.Next();
        Wait(1);
        // After 30 frames, the bars sit within 0.01 of the second car's figures: 0.45, 0.3 and
        // 0.4.
        Assert.Equal(0.45f, v.speed.fillAmount, 0.01f);
        Assert.Equal(0.3f, v.handling.fillAmount, 0.01f);
        Assert.Equal(0.4f, v.brake.fillAmount, 0.01f);
    }

    static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    [Fact]
    public void Swipe_orbits_the_camera_and_Zoom_toggles_the_view()
    {
        Vehicle_selection v = Garage();
        v.Menu_To_Garage();
        Vector3 center = v.player_lookat.position, before = v.transform.position;
        // The swipe keeps the camera's distance to the LookAt point and its height, so the drag
        // turns it about the vertical axis.
        Example.Run("swipe 40");
        Vector3 after = v.transform.position;
        Assert.Equal(Distance(before, center), Distance(after, center), 3);
        Assert.Equal(before.y, after.y, 3);
        // One frame's drag turns it about a degree; the slow drift alone moves it far less.
        Assert.True(Distance(before, after) > 0.05f);

        v.Back_garage_to_menu();
        Camera camera = v.GetComponent<Camera>();
        v.Zoom();
        // Three seconds (90 frames) let the field of view settle after each Zoom toggle, in the
        // menu and then in the garage.
        Wait(3);
        Assert.True(camera.fieldOfView < 40);
        v.Zoom();
        Wait(3);
        Assert.True(camera.fieldOfView > 55);

        // In the garage the zoom-in ends near 38, not held back by the idle widening.
        v.Menu_To_Garage();
        v.Zoom();
        Wait(3);
        Assert.True(camera.fieldOfView < 40);
        Wait(3);
        Assert.True(camera.fieldOfView > 55);
    }

    [Fact]
    public void Sound_set_mutes_and_unmutes_and_the_choice_is_kept()
    {
        Vehicle_selection v = Garage(("Sound", 0));
        Assert.Equal(0, AudioListener.volume);
        Assert.True(v.SoundOff.activeSelf);
        v.Sound_set();
        Assert.Equal(1, AudioListener.volume);
        Assert.False(v.SoundOff.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        v.Sound_set();
        Assert.Equal(0, AudioListener.volume);
        Assert.True(v.SoundOff.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
    }

    [Fact]
    public void Locked_levels_show_locks_and_a_warning_and_change_nothing()
    {
        Vehicle_selection v = Garage(("Level_Unlocked", 3));
        v.Menu_To_Garage();
        v.garage_to_Level();
        Assert.All(v.Locks.Take(3), l => Assert.False(l.activeSelf));
        Assert.All(v.Locks.Skip(3), l => Assert.True(l.activeSelf));
        v.Level_To_Play(4);
        // wait 0 runs exactly one frame, so the script reacts to the locked level.
        Example.Run("wait 0");
        Assert.True(v.LevelLockWarning.activeSelf);
        // The locked level stores no "CurrentLevel" and loads no scene.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(0, Engine.SceneIndex);
        // The lock warning is still up at 3.9 s and gone by 4.1 s.
        Wait(3.9f);
        Assert.True(v.LevelLockWarning.activeSelf);
        Wait(0.2f);
        Assert.False(v.LevelLockWarning.activeSelf);
    }

    [Fact]
    public void Open_levels_load_the_game_after_the_interstitial_or_at_once()
    {
        Vehicle_selection v = Garage(("Level_Unlocked", 3));
        v.Level_To_Play(3);
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(v.loading_advert_panel.activeSelf);
        // With an interstitial loaded, the advert panel shows and the game scene loads between 1 s
        // and 1.3 s later.
        Wait(1);
        Assert.Equal(0, Engine.SceneIndex);
        Wait(0.3f);
        Assert.Equal(1, Engine.SceneIndex);
        Assert.Equal(3, GameManager.Instance.CurrentLevelNumber);

        v = Garage();
        Wait(1.1f);
        // The stub's ShowInterstitial clears interstitialLoaded. Level_To_Play then shows the
        // plain loading screen, and one frame later the game scene is loaded.
        AdmobManager.instance.ShowInterstitial();
        v.Level_To_Play(1);
        Assert.True(v.Loading.activeSelf);
        Example.Run("wait 0");
        Assert.Equal(1, Engine.SceneIndex);
    }

    [Fact]
    public void Rewarded_ad_pays_500_coins_once_ready_and_tells_when_not_yet()
    {
        Vehicle_selection v = Garage();
        // The Monetization stub makes a placement ready one second of game time after Initialize.
        // The 1.1 s wait passes that point, so ShowAd pays at once.
        Wait(1.1f);
        v.reward_panel_open();
        Example.Run("ShowAd");
        Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
        Assert.False(v.RewardPanel.activeSelf);
        Assert.False(v.NotAvailable.activeSelf);

        v = Garage();
        v.reward_panel_open();
        // Pressed before the ad is ready, ShowAd shows NotAvailable and pays nothing yet. The 500
        // coins arrive once the ad becomes ready, and the notice hides about a second later.
        Example.Run("ShowAd");
        Assert.True(v.NotAvailable.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Wait(1.1f);
        Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
        Assert.True(v.NotAvailable.activeSelf);
        Wait(1);
        Assert.False(v.NotAvailable.activeSelf);
    }

    /// <summary>
    /// Stores the level and the unlock count, boots the garage, then loads scene 1 directly. One
    /// frame runs so the rings' scripts start before the rings are returned.
    /// </summary>
    static GameObject[] Mission(int level, int unlocked = 1)
    {
        Garage(("CurrentLevel", level), ("Level_Unlocked", unlocked));
        Engine.Load(1);
        Example.Run("wait 0");
        return Engine.Objects.First(o => o.name == "CheckPoint").GetComponent<CheckPoint>().checkPointObjects;
    }

    /// <summary>
    /// activeSelf is enough here because the rings' parent, CheckPoint, stays active.
    /// </summary>
    static string[] Shown(GameObject[] rings)
    {
        return rings.Where(r => r.activeSelf).Select(r => r.name).ToArray();
    }

    [Fact]
    public void Checkpoints_show_one_ring_at_a_time_with_their_instructions()
    {
        GameObject[] rings = Mission(1);
        Assert.Equal(new[] { "Ring 1" }, Shown(rings));
        Example.Run("pass");
        Assert.Equal(new[] { "Ring 2" }, Shown(rings));
        Example.Run("pass");
        Assert.Equal(new[] { "SSR" }, Shown(rings));
        Assert.Equal("Be careful! Sharp turn to the right.", GameManager.Instance.InstructionText.text);
        Example.Run("pass");
        Example.Run("pass");
        Assert.Equal("Be careful! Sharp turn to the left.", GameManager.Instance.InstructionText.text);
        // Four passes so far plus these 15 (i from 4 to 18) make 19, leaving only the 20th ring,
        // "Last".
        for (int i = 4; i < 19; i++)
            Example.Run("pass");
        Assert.Equal(new[] { "Last" }, Shown(rings));
        Assert.Equal("Please slow down your speed for safe landing.", GameManager.Instance.InstructionText.text);
        Example.Run("pass");
        Assert.Empty(Shown(rings));
        Assert.Equal(20, CheckPoint.CheckPointCounter);
    }

    [Fact]
    public void Mission_completes_once_at_its_checkpoint_goal()
    {
        // Mission 11 needs four passes. Completion raises "Level_Unlocked" from 1 to 11 + 1 = 12.
        // The panel, hidden again by hand, stays hidden over another second, so completion fires
        // only once.
        Mission(11);
        GameObject panel = GameManager.Instance.MissionCompletePanel;
        for (int i = 0; i < 3; i++)
            Example.Run("pass");
        Assert.False(panel.activeSelf);
        Example.Run("pass");
        Assert.True(panel.activeSelf);
        Assert.Equal(12, PlayerPrefs.GetInt("Level_Unlocked"));
        panel.SetActive(false);
        Example.Run("wait 1");
        Assert.False(panel.activeSelf);

        // With 15 already unlocked, completing mission 11 does not lower the count to 12.
        Mission(11, 15);
        for (int i = 0; i < 4; i++)
            Example.Run("pass");
        Assert.True(GameManager.Instance.MissionCompletePanel.activeSelf);
        Assert.Equal(15, PlayerPrefs.GetInt("Level_Unlocked"));

        // Six passes are not enough to complete mission 2.
        Mission(2);
        for (int i = 0; i < 6; i++)
            Example.Run("pass");
        Assert.False(GameManager.Instance.MissionCompletePanel.activeSelf);
    }
}
