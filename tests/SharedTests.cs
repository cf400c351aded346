/*
 * Checks state that survives EngineHost.Reset, localization of bracketed keys and values read from
 * a GameInfo asset. Components are added to an inactive GameObject, their fields are filled, and
 * only then is the object activated, so their startup code sees the wired data.
 */
using UnityEngine;
using Xunit;

public class SharedTests : EngineTest
{
    [Fact]
    public void ProgressAndSettingsAreSavedAndReadBackAfterRestart()
    {
        // Progress, a flag and audio settings are written through the game's helpers, then
        // EngineHost.Reset(dataPath) runs before every value is read back.
        GameStats.SetRespect(120);
        GameStats.SetLevel(1, 2);
        PlayerPrefsHelper.SetBool("Tutorial", true);
        bool musicChanged = false;
        // The handler is removed before the reset, so musicChanged can only be set by the calls
        // made while it was subscribed.
        System.Action onMusic = () => musicChanged = true;
        UserSettings.MusicChanged += onMusic;
        UserSettings.SetMusicEnabled(false);
        UserSettings.SetSoundVolume(0.25f);
        UserSettings.MusicChanged -= onMusic;
        PlayerPrefs.SetFloat("Music", 0.5f);
        PlayerPrefs.Save();

        EngineHost.Reset(dataPath);
        // A music volume control starts after the reset, and the last assertion checks that
        // starting it leaves the saved 0.5 in the Music key.
        var go = new GameObject("MusicVolume");
        go.SetActive(false);
        var volume = go.AddComponent<AudioVolumeManager>();
        volume.slider = go.AddComponent<UnityEngine.UI.Slider>();
        volume.mixer = new UnityEngine.Audio.AudioMixer();
        volume.nameGroup = "Music";
        volume.buttons = new GameObject[0];
        go.SetActive(true);

        Assert.True(musicChanged);
        Assert.Equal(120, GameStats.GetRespect());
        Assert.Equal(2, GameStats.GetLevel(1));
        Assert.True(PlayerPrefsHelper.GetBool("Tutorial"));
        Assert.False(UserSettings.MusicEnabled);
        Assert.Equal(0.25f, UserSettings.SoundVolume);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Music"));
    }

    [Fact]
    public void LocalizeReplacesKnownKeysAndKeepsUnknownOnes()
    {
        Localizator.Init();
        // A known key in brackets is replaced by its text, here [BuyFor] by "Buy for %", while an
        // unknown bracketed key is returned unchanged.
        Assert.Equal("Buy for % and [no_such_key]", Localizator.Localize("[BuyFor] and [no_such_key]"));
    }

    [Fact]
    public void StarsFromTimeAndStagePricesFollowTheGameData()
    {
        var info = ScriptableObject.CreateInstance<GameInfo>();
        // Star thresholds: 0 percent gives one star and 50 percent gives three. With a limit of
        // 60, a time of 30 is 50 percent and yields 3, while 29 falls just below and yields 1.
        info.starInfo.Add(new StarSettings { numberOfStar = 1, percent = 0 });
        info.starInfo.Add(new StarSettings { numberOfStar = 3, percent = 50 });
        var stage = new StageSettings { respectPrice = 40 };
        stage.priceInfo.Add(new PriceSettings { currencyType = Currency.Star, price = 6 });
        var location = new LocationSettings();
        location.stageInfo.Add(stage);
        info.locationInfo.Add(location);
        var go = new GameObject("GameInfoParser");
        go.SetActive(false);
        var parser = go.AddComponent<GameInfoParser>();
        parser.gameInfo = info;
        go.SetActive(true);

        Assert.Equal(3, parser.starForWinFromTime(30, 60));
        Assert.Equal(1, parser.starForWinFromTime(29, 60));
        // Location 0, stage 0 is the single stage added above, so its respect price is 40 and its
        // Star-currency price is 6.
        Assert.Equal(40, parser.GetStagePrice(0, 0));
        Assert.Equal(6, parser.GetStageStarPrice(0, 0));
    }
}
