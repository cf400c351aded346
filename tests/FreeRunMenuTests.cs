using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class FreeRunMenuTests : EngineTest
{
    /// <summary>The free-run store scene: shop, CustomeIAP and the managers it calls.</summary>
    static CustomeIAP MakeStore()
    {
        CustomeIAP iap = null;
        EngineHost.Build(() =>
        {
            Make<UnityIAPShop>().onProductPurchased = new UnityIAPShop.UnityPurchaseEvent();
            Make<AdsManager>().configSettings = new AdsOption();
            Make<PanelManager>();
            iap = Make<CustomeIAP>();
        });
        EngineHost.Frame();
        return iap;
    }

    [Fact]
    public void PurchaseIsUnpaidUntilTheBillingPaysThenGrantedAndRestored()
    {
        var iap = MakeStore();
        int fails = 0;
        CustomeIAP.ResultEvent onFail = (id, c) => fails++;
        CustomeIAP.FailPurchase += onFail;
        try
        {
            iap.BuyRequest(0, false, "test");
            EngineHost.RunFrames(2);
            Assert.Equal(1, fails);
            Assert.Equal(0, PlayerPrefsHelper.GetInt("NoAds", 0));
            Assert.False(iap.IsNonConsumablePurchased(0));

            UnityPurchasing.TestCompleteNextPurchase();
            iap.BuyRequest(0, false, "test");
            EngineHost.RunFrames(2);
            Assert.Equal(1, PlayerPrefsHelper.GetInt("NoAds", 0));
            Assert.True(iap.IsNonConsumablePurchased(0));

            PlayerPrefsHelper.DeleteKey("NoAds");
            iap.RestorePurchasingPrefs();
            Assert.Equal(1, PlayerPrefsHelper.GetInt("NoAds", 0));
            Assert.Equal(1, fails);
        }
        finally { CustomeIAP.FailPurchase -= onFail; }
    }

    [Fact]
    public void ConsumableCreditsEveryPaidPurchase()
    {
        var iap = MakeStore();
        for (int i = 0; i < 2; i++)
        {
            UnityPurchasing.TestCompleteNextPurchase();
            iap.BuyRequest(3, true, "test");
            EngineHost.RunFrames(2);
        }
        Assert.Equal(10, PlayerPrefsHelper.GetInt("ExperiencePointForInapp", 0));
    }

    [Fact]
    public void PellatorStoreFailsUnpaidAndMarksAPaidItemBought()
    {
        PELLATORStoreManager manager = null;
        EngineHost.Build(() =>
        {
            manager = Make<PELLATORStoreManager>();
            manager.nonconsumables = new[] { new PELLATORItemNonconsumable { id = "no_ads" } };
        });
        EngineHost.Frame();
        var item = manager.FindItemByID("no_ads");
        string result = null;
        manager.BuyItem(item, i => result = "done", i => result = "fail");
        EngineHost.RunFrames(2);
        Assert.Equal("fail", result);
        Assert.False(item.bought);

        UnityPurchasing.TestCompleteNextPurchase();
        manager.BuyItem(item, i => result = "done", i => result = "fail");
        EngineHost.RunFrames(2);
        Assert.Equal("done", result);
        Assert.True(item.bought);
    }

    [Fact]
    public void BalanceReadsItsValuesFromTheStoredConfig()
    {
        string json = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "gcc_config.json"));
        PlayerPrefs.SetString("gcc_configs", json.Replace("\"scoreManyCoins\": 0", "\"scoreManyCoins\": 250").Replace("\"Time\": 15", "\"Time\": 20"));
        EngineHost.Build(() =>
        {
            Make<AdsManager>().configSettings = new AdsOption();
            Make<CustomeBalance>();
        });
        EngineHost.Frame();
        Assert.Equal(250, CustomeBalance.scoreManyCoins);
        Assert.Equal(20f, CustomeBalance.timeMode[CustomeBalance.timeMode.Count - 1].time);
        Assert.Equal("local", CustomeBalance.ConfigVersion);
    }
}
