using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's scenes and plays them: scripts' methods as button presses, then frames.</summary>
public class GameTests
{
    static Vehicle_selection Garage(params (string key, int value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var p in prefs)
            PlayerPrefs.SetInt(p.key, p.value);
        Example.Boot(null);
        return Vehicle_selection.instance;
    }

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
        Wait(5.1f);
        Assert.False(v.DummyLoading.activeSelf);
        Assert.True(v.MainMenuPanel.activeInHierarchy);

        Garage(("Stop Ads", 1));
        Assert.False(AdmobManager.instance.bannerShown);
        Assert.True(AdmobManager.instance.interstitialLoaded);
    }
}
