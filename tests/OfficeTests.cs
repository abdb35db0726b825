/*
 * Drives the office panel through the game's console commands and checks what it draws and what
 * its buttons change. Each test begins with Play.NewGame or Play.Start, which point the save at a
 * fresh folder and clear GameData.Instance, because the singletons carry over between tests.
 * Values set before Play.Load go into the game as it loads; values set after it change the running
 * game. A test then opens the panel with Open, taps by object path, and checks sprites, labels,
 * saved data, tutorial status or the console log.
 */
using System.Linq;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OfficeTests
{
    /// <summary>
    /// Sends the open command and runs one frame before looking the panel up, so the lookup happens
    /// after that frame has run.
    /// </summary>
    private static UI_Office Open()
    {
        Program.Execute("open office");
        PlayerLoop.Step();
        return GameObject.Find("UI_Office/Office").GetComponent<UI_Office>();
    }

    /// <summary>
    /// The button Image of grid i, whose sprite tells whether that grid is bought or can be bought.
    /// </summary>
    private static Image Grid(int i) => GameObject.Find("Content/grid" + i + "/Button").GetComponent<Image>();

    [Fact]
    public void OpeningDrawsTheBoughtGridsTheAffordableNextOneAndTheLabels()
    {
        Play.NewGame();
        // Market level 1 here is drawn as the first grid (grid2) already bought.
        GameData.Instance.CurMarketlv = 1;
        GameData.Instance.Cash = 2500000;
        Play.Load();
        Teach.Instance.CurTeachStatus = 36;
        MarketManager.Instance.IsFullScreen = 2;
        UI_Office office = Open();

        // Costs up to the millions appear with thousands separators, and larger ones with three
        // decimals and a suffix.
        Assert.Equal(new[] { "10,000", "2,500,000", "1.000B", "1.000T", "1.000q", "1.000Q", "5.000S", "10.000N", "500.000d", "1.000Qd" },
            new[] { office.cost2, office.cost3, office.cost4, office.cost5, office.cost6, office.cost7, office.cost8, office.cost9, office.cost10, office.cost11 }
                .Select(t => t.text));
        // Grid2 is bought, so it gets the complete sprite and no cost. Grid3 is next, and
        // 2,500,000 cash covers its cost, so it is enabled and its cost is shown.
        Assert.Same(office.completeSprite, Grid(2).sprite);
        Assert.False(Play.Shown("grid2/Button/cost"));
        Assert.Same(office.enabledSprite, Grid(3).sprite);
        Assert.True(Play.Shown("grid3/Button/cost"));
        Assert.Equal("icon11", GameObject.Find("grid11/logo").GetComponent<Image>().sprite.name);
        Assert.False(office.ScrollRectGo.enabled);
        Assert.True(Play.Shown("FullScreenMaskManager/Mask"));
        Assert.Equal(173f / 255f, FullScreenMaskManager.Instance.top.color.g);
    }

    [Fact]
    public void BuildingTakesTheCostAndOpensTheNextShopInOrder()
    {
        Play.NewGame();
        GameData.Instance.Cash = 2510000;
        GameData.Instance.CityCounter = 2;
        GameData.Instance.epicTimes[18] = 5;
        GameData.Instance.salaryNum[2] = 10;
        Play.Load();
        Open();

        // Grid3 before grid2 logs nothing, so shops can only be bought in order.
        string log = Play.Log(() => Play.Tap("grid3/Button"));
        Assert.Equal("", log);
        log = Play.Log(() => Play.Tap("grid2/Button"));
        Assert.Contains("PlayOneShot 6", log);
        Assert.Contains("UmengSDK event 0", log);
        // 2,510,000 minus grid2's 10,000 cost.
        Assert.Equal(2500000, GameData.Instance.Cash);
        Assert.False(Play.Shown("grid2/Button/cost"));
        Assert.Equal("enabled", Grid(3).sprite.name);
        Assert.Equal(20, GameData.Instance.CustomerCapacity[1]);
        Assert.Equal(31, GameData.Instance.AreaProfit[1]);

        log = Play.Log(() => Play.Tap("grid3/Button"));
        Assert.Contains("UmengSDK event 1", log);
        Assert.Equal(8.25f, GameData.Instance.CustomerCapacity[2]);
        Assert.Equal(210, GameData.Instance.AreaProfit[2]);
        // Expects 620 + 1732 = 2352.
        Assert.Equal(31 * 20 + 1732, GameData.Instance.profitPerMinute);

        Play.Tap("grid4/Button");
        // Grid4 costs 2,500,000, which leaves 0 cash. Reloaded clears the instance, so these
        // values are read back from the save.
        GameData saved = Play.Reloaded();
        Assert.Equal((3, 3, 2, 1), (saved.CounterNum, saved.CounterNum1, saved.CurMarketlv, saved.FirstOpenAd));
        Assert.Equal(new BigInteger[] { 0, 31, 210, 0 }, saved.AreaProfit[..4]);
        Assert.Equal(0, saved.Cash);
        // The advert button is expected to show after 600 frames.
        PlayerLoop.Run(600);
        Assert.True(Play.Shown("BG/BT_AdvertisementEvent"));
    }

    [Fact]
    public void AtTutorialStep37OnlyTheSecondShopIsTakenAndItClosesTheHint()
    {
        Play.NewGame();
        GameData.Instance.Cash = 20000;
        Play.Load();
        Teach.Instance.CurTeachStatus = 37;
        UI_Teach.Instance.gameObject.SetActive(true);
        Open();
        // At tutorial step 37, grid3 stays unbought even with level 1 set, and the hint stays
        // open.
        GameData.Instance.CurMarketlv = 1;
        Play.Tap("grid3/Button");
        Assert.Equal(1, GameData.Instance.CounterNum);
        Assert.True(UI_Teach.Instance.gameObject.activeSelf);

        // With level 0, grid2 is bought, the counter count rises to 2, the hint closes and the
        // step moves to 38.
        GameData.Instance.CurMarketlv = 0;
        Play.Tap("grid2/Button");
        Assert.Equal(2, GameData.Instance.CounterNum);
        Assert.False(UI_Teach.Instance.gameObject.activeSelf);
        Assert.Equal(38, Teach.Instance.CurTeachStatus);
    }

    [Fact]
    public void BackClosesThePanelAndRefreshesTheMapOnlyAfterABuy()
    {
        Play.NewGame();
        GameData.Instance.Cash = 10000;
        Play.Load();
        Teach.Instance.CurTeachStatus = 32;
        Open();
        // At tutorial step 32, back leaves the panel open.
        Play.Tap("Office/BT_back");
        PlayerLoop.Step();
        Assert.True(Play.Shown("UI_Office"));

        // At step 49, back closes the panel, plays sound 10, gives touch control back and shows
        // the task marker.
        Teach.Instance.CurTeachStatus = 49;
        MarketManager.Instance.ShopList[5].SetActive(true);
        GameData.Instance.itemCurrentLevel[0] = 25;
        AndroidTouch.Instance.IsCanControol = false;
        string log = Play.Log(() => Play.Tap("Office/BT_back"));
        PlayerLoop.Step();
        Assert.Contains("PlayOneShot 10", log);
        Assert.False(Play.Shown("UI_Office"));
        Assert.True(MarketManager.Instance.ShopList[5].activeSelf);
        Assert.True(AndroidTouch.Instance.IsCanControol);
        Assert.True(Play.Shown("BG/BT_Task/complete"));

        // After a buy at step 38, back swaps the active shop from index 5 to 1 and moves the
        // tutorial to 39.
        Open();
        Play.Tap("grid2/Button");
        Teach.Instance.CurTeachStatus = 38;
        UI_Teach.Instance.gameObject.SetActive(true);
        Play.Tap("Office/BT_back");
        Assert.False(MarketManager.Instance.ShopList[5].activeSelf);
        Assert.True(MarketManager.Instance.ShopList[1].activeSelf);
        Assert.Equal(39, Teach.Instance.CurTeachStatus);
        Assert.False(UI_Teach.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void GoToStastisticsClosesTheOfficeAndAsksForStatistics()
    {
        Play.Start();
        // The mask is shown first so the test can check that leaving the office hides it.
        FullScreenMaskManager.Instance.Show(Color.white, Color.white);
        Open();
        Play.Tap("Office/BT_goToStastistics");
        PlayerLoop.Step();
        Assert.Equal(17, UICalledManager.Instance.OpenUIID);
        Assert.False(Play.Shown("UI_Office"));
        Assert.False(Play.Shown("FullScreenMaskManager/Mask"));
    }

    [Fact]
    public void TheNewCityTutorialClosesTheOpenOffice()
    {
        Play.Start();
        Open();
        // Setting this flag is enough for the office to be gone one frame later.
        MarketManager.Instance.IsStartNewCityTeach = 1;
        PlayerLoop.Step();
        Assert.False(Play.Shown("UI_Office"));
    }
}
