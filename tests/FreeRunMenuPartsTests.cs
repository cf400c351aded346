/*
 * Checks single menu components in freshly built scenes, each wired with the shared services from
 * FreeRunMenuTests.MakeServices and, where a purchase is involved, the IAP shop and CustomeIAP. A
 * purchase only completes when UnityPurchasing.TestCompleteNextPurchase is armed before the
 * request. Ads are switched on by MakeServices, so rewarded-video requests can finish. Each test
 * sets prefs, builds, advances frames or seconds, and reads results back through PlayerPrefsHelper
 * or component fields. When a test calls EngineHost.Build a second time, the new scene must see
 * what the first one saved.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FreeRunMenuPartsTests : EngineTest
{

    /// <summary>
    /// Same as Make, but the object also carries a TweenScale for component fields whose owners
    /// expect one beside it.
    /// </summary>
    static T With<T>(string name = "x", GameObject parent = null) where T : Component
    {
        var t = Make<T>(name, parent);
        t.gameObject.AddComponent<TweenScale>();
        return t;
    }

    /// <summary>Ads with rewarded videos ready, internet check against a local file, sounds, panels and the store.</summary>
    void MakeServices()
    {
        FreeRunMenuTests.MakeServices(dataPath);
        // The purchase event is given a fresh instance before CustomeIAP is created in the same
        // build.
        Make<UnityIAPShop>().onProductPurchased = new UnityIAPShop.UnityPurchaseEvent();
        Make<CustomeIAP>();
    }

    [Fact]
    public void SkinIsChosenOnlyAfterSkinsAreBoughtAndIsWornInTheGame()
    {
        var mats = new List<Material> { new Material((Shader)null), new Material((Shader)null) };
        SkinPanelMenu panel = null;
        var lockers = new List<GameObject>();
        // Character 0 is marked owned, so skin choices for it are saved under Skin_Character0.
        PlayerPrefsHelper.SetInt("Character0Bought", 1);
        EngineHost.Build(() =>
        {
            MakeServices();
            var change = Make<CharacterChange>();
            change.centrPosition = change.transform;
            var player = new GameObject("p0");
            Make<SkinnedMeshRenderer>("mesh", player);
            change.players.Add(player);
            change.skinsGreenBoy = mats;
            panel = Make<SkinPanelMenu>();
            panel.changePanel = change;
            panel.skinsGreenBoy = mats;
            panel.skinsGreenBoySprite = new List<Sprite> { null, null };
            for (int i = 0; i < 2; i++)
            {
                var b = Make<Image>("b", panel.gameObject).gameObject.AddComponent<SkinButtonMenu>();
                b.locker = new GameObject("lock");
                lockers.Add(b.locker);
            }
        });
        // 0.6 s lets the panel finish starting and set its lockers. Skin 1 is still locked, so
        // choosing it must leave the saved skin at 0.
        EngineHost.RunSeconds(0.6f);
        Assert.True(lockers[1].activeSelf);
        panel.ButtonActiveSkin(1);
        Assert.Equal(0, PlayerPrefsHelper.GetInt("Skin_Character0", 0));

        // Armed billing lets product 9 from the "skins" source pay, which must unlock skin 1
        // within five frames and let the choice be saved.
        UnityPurchasing.TestCompleteNextPurchase();
        CustomeIAP.instance.BuyRequest(9, false, "skins");
        EngineHost.RunFrames(5);
        Assert.False(lockers[1].activeSelf);
        panel.ButtonActiveSkin(1);
        Assert.Equal(1, PlayerPrefsHelper.GetInt("Skin_Character0", 0));

        PutOnClothes clothes = null;
        // The second build plays the game side. PutOnClothes must put the saved skin, index 1, on
        // its renderer, and Assert.Same checks it is the very same material instance.
        EngineHost.Build(() =>
        {
            clothes = Make<PutOnClothes>();
            Make<SkinnedMeshRenderer>("mesh", clothes.gameObject);
            clothes.skinsGreenBoy = mats;
        });
        Assert.Same(mats[1], clothes.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void SkillPointIsSpentOnARowAndSavedOnApply()
    {
        UpgradePanel panel = null;
        PointsExperience row = null;
        PlayerPrefsHelper.SetInt("Character0Bought", 1);
        // Two unspent points with maxPoints 5 make the upgrade button show. One point spent on the
        // SpeedRun row and applied stores a row level of 1 and leaves 2 − 1 = 1 point.
        PlayerPrefsHelper.SetInt("PointsExperience_Character0", 2);
        EngineHost.Build(() =>
        {
            Make<SoundPlayer>();
            panel = Make<UpgradePanel>();
            panel.maxPoints = 5;
            panel.buttonClose = With<Image>("close").gameObject;
            panel.buttonUpgrade = With<Image>("upgrade").gameObject;
            panel.buttonCancel = With<Image>("cancel").gameObject;
            panel.buttonApply = With<Image>("apply").gameObject;
            panel.slider = Make<Image>();
            panel.labelLevel = Make<Text>();
            panel.labelExperience = Make<Text>();
            panel.labelExperiencePoint = Make<Text>();
            panel.green = Color.green;
            panel.imageForTweenAlphaPoints = Make<Image>();
            panel.imageForTweenAlphaPoints.gameObject.AddComponent<TweenColorCanvas>();
            row = Make<Image>("row").gameObject.AddComponent<PointsExperience>();
            row.state = PointsExperience.StateParameter.SpeedRun;
            // Five child images act as the row's point marks.
            for (int i = 0; i < 5; i++) Make<Image>("pt", row.gameObject);
        });
        EngineHost.Frame();
        Assert.True(panel.buttonUpgrade.activeSelf);
        panel.ButtonUpgradeClick();
        row.ExperiencePanelClick();
        Assert.True(panel.buttonApply.activeSelf);
        panel.ButtonApplyClick();
        Assert.Equal(1, PlayerPrefsHelper.GetInt("tempCurrentSpeedRun_Character0", 0));
        Assert.Equal(1, PlayerPrefsHelper.GetInt("PointsExperience_Character0", 0));
        EngineHost.Frame();
        // GetComponentsInChildren lists the row's own Image first, so index 1 is the first point
        // mark, expected green after the apply.
        Assert.Equal(Color.green, row.GetComponentsInChildren<Image>()[1].color);
    }

    [Fact]
    public void FreeCoinsArePaidOnceThenTheElementWaitsForItsPeriod()
    {
        GetCoinsElement el = null;
        CanvasController canvas = null;
        EngineHost.Build(() =>
        {
            MakeServices();
            FreeRunTests.Fill(canvas = Make<CanvasController>());
            el = Make<GetCoinsElement>();
            Set(el, "Id", 1);
            Set(el, "Coins", 100);
            // ActivationPeriod 3600 is the wait after a claim; a second press a few frames later
            // must pay nothing.
            Set(el, "ActivationPeriod", 3600);
            Set(el, "CoinsText", Make<Text>());
            Set(el, "Button", Make<Image>());
            Set(el, "TimerLabel", Make<Text>());
            Set(el, "InfoWindow", new GameObject("info"));
            Set(el, "InfoWindowCoins", Make<Text>());
            // A copy of the element, given Id 2, fills nextElement, so the element under test has
            // a follower.
            var next = Object.Instantiate(el);
            Set(next, "Id", 2);
            Set(el, "nextElement", next.transform);
        });
        EngineHost.Frame();
        el.PressRewardButton();
        // 1.1 s covers the rewarded payout. 100 coins land both in PayScores and in the canvas
        // coin label.
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(100, PlayerPrefsHelper.GetInt("PayScores", 0));
        Assert.Equal("100", canvas.Coins.text);
        el.PressRewardButton();
        EngineHost.RunFrames(5);
        Assert.Equal(100, PlayerPrefsHelper.GetInt("PayScores", 0));
    }

    [Fact]
    public void LocationChosenOnTheMobileMenuIsTheOneItsModesShow()
    {
        // Mode 1 of location 1 is unlocked before the build, so showing location 1's modes must
        // hide this card's lock even though its price is 100.
        PlayerPrefsHelper.SetBool("ChosenLocation_1_ChosenMode_1_UnLocked", true);
        CanvasController canvas = null;
        ChooseFRMode mode = null;
        EngineHost.Build(() =>
        {
            MakeServices();
            FreeRunTests.Fill(canvas = Make<CanvasController>());
            // The object name "1" matches the mode number in the unlock key set above, and the
            // card sits under the canvas's construction-modes panel.
            mode = Make<ChooseFRMode>("1", canvas.PanelFreerunConstractionModes.gameObject);
            mode.gameObject.AddComponent<TweenColorCanvas>();
            mode.lockedObject = Make<Image>().gameObject;
            mode.priceText = Make<Text>();
            mode.tweenScaleLockIcon = With<Image>().GetComponent<TweenScale>();
            mode.tweenScaleLockIcon.gameObject.AddComponent<TweenColorCanvas>();
            Set(mode, "price", 100);
        });
        canvas.ShowFreerunConstraction(1);
        Assert.False(mode.lockedObject.activeSelf);
    }

    [Fact]
    public void RewardedVideoGivesBackThreeEnergyAndTheRestComesBackOverTime()
    {
        GetCoinsManager coins = null;
        // Energy starts at 4. One rewarded video takes the stored value down by 3 to 1 and
        // deactivates the panel holding the manager. One more GlobalEnergyWaitingTime (plus a
        // second) brings it to 0.
        PlayerPrefsHelper.SetInt("Energy", 4);
        EngineHost.Build(() =>
        {
            MakeServices();
            Make<EnergyMenuPanelCanvas>();
            coins = Make<GetCoinsManager>("coins", new GameObject("panel"));
            coins.rewardButton = Make<Image>().gameObject;
            coins.timer = Make<Text>();
        });
        EngineHost.Frame();
        coins.OnRewardButtonPress();
        EngineHost.RunFrames(5);
        Assert.Equal(1, PlayerPrefsHelper.GetInt("Energy", 0));
        Assert.False(coins.transform.parent.gameObject.activeSelf);
        EngineHost.RunSeconds(EnergyMenuPanelCanvas.GlobalEnergyWaitingTime + 1f);
        Assert.Equal(0, PlayerPrefsHelper.GetInt("Energy", 0));
    }

    [Fact]
    public void EachRewardedVideoCountsTowardsNoAds()
    {
        RemoveADSForRewardElement el = null;
        EngineHost.Build(() =>
        {
            MakeServices();
            el = Make<RemoveADSForRewardElement>();
            Set(el, "Button", Make<Image>());
            Set(el, "rewardCount", Make<Text>());
        });
        EngineHost.Frame();
        el.OnRewardButtonPress();
        EngineHost.RunFrames(5);
        // One rewarded video sets ADSRewardCount to 1, and the label shows it against a total of
        // 10.
        Assert.Equal(1, PlayerPrefsHelper.GetInt("ADSRewardCount", 0));
        Assert.Equal("1/10", Get<Text>(el, "rewardCount").text);
    }

    [Fact]
    public void BoughtCharacterUnlocksBestFriendShownInTheAchievementsList()
    {
        EngineHost.Build(() =>
        {
            MakeServices();
            var a = Make<SteamAchievement>();
            a.gameObject.AddComponent<CustomeSteamAchievement>();
        });
        EngineHost.Frame();
        UnityPurchasing.TestCompleteNextPurchase();
        // Product 3 from the "character" source is paid. The achievement component must set
        // best_friend and leave street_gang at 0.
        CustomeIAP.instance.BuyRequest(3, false, "character");
        EngineHost.RunFrames(5);
        Assert.Equal(1, PlayerPrefsHelper.GetInt("best_friend", 0));
        Assert.Equal(0, PlayerPrefsHelper.GetInt("street_gang", 0));

        Achieve shown = null;
        // A later scene's Achieve entry for best_friend reads the saved flag and hides its lock.
        EngineHost.Build(() =>
        {
            shown = Make<Achieve>();
            shown.AchieveName = "best_friend";
            shown.locker = new GameObject("lock").transform;
        });
        Assert.False(shown.locker.gameObject.activeSelf);
    }

    [Fact]
    public void StartRouterSendsANewPlayerToTheTutorialAndOthersToTheMenu()
    {
        // Both target scenes are registered empty, so each load finishes within one frame.
        EngineHost.RegisterScene("FREERUN_GAME_UI", () => { });
        EngineHost.RegisterScene("Menu", () => { });
        // With no tutorial completed the router loads FREERUN_GAME_UI. After
        // SetTutorialComplete(true), a freshly built router loads Menu instead.
        EngineHost.Build(() => Make<LoadNextScene>());
        EngineHost.Frame();
        Assert.Equal("FREERUN_GAME_UI", SceneManager.GetActiveScene().name);

        GameStats.SetTutorialComplete(true);
        EngineHost.Build(() => Make<LoadNextScene>());
        EngineHost.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
