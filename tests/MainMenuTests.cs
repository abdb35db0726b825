/*
 * Drives the main menu through the Play and PlayerLoop test helpers and checks its state. The
 * tests cover the ad countdown restored from the save, the panels that the menu and event buttons
 * open, and the completion markers for missions and new cities. They also cover the timed event
 * buttons and their countdowns, the move to the next city, and the layout from FixPos. Each test
 * begins with Play.NewGame or Play.Start and seeds GameData before Play.Load where the loaded
 * state matters. Time advances with PlayerLoop.Run, or by one frame with PlayerLoop.Step.
 * UICalledManager.Instance.OpenUIID reads -1 when no panel is open, so tests set it back to -1 to
 * free the menu for the next tap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    private static UI_MainMenu Menu => UI_MainMenu.Instance;

    /// <summary>
    /// Passes only when none of the four event buttons is shown; it is used after StopAllEvent and
    /// with IsOPPO, where no event may appear.
    /// </summary>
    private static void AssertNoEventShown()
    {
        Assert.DoesNotContain(new[] { "Bus", "ExpressCheckout", "FastTrackCashier", "Advertisement" },
            name => Play.Shown("BG/BT_" + name + "Event"));
    }

    [Fact]
    public void AdCountdownResumesFromTheSaveLessTheTimeAwayAndResetsAdTimesAtZero()
    {
        Play.NewGame();
        GameData.Instance.AdDurantionTime = 3600;
        GameData.Instance.WriteADtime();
        // The test expects this 20 to be minutes: 3600 saved seconds less 1200 away gives the 2400
        // asserted below.
        Play.CloseFor(20);
        Play.Load();
        Assert.Equal(2400, Menu.time);
        Assert.True(Menu.haveAd.activeSelf);
        Assert.False(Menu.dontHaveAd.activeSelf);

        PlayerLoop.Run(1);
        // One more second leaves 2399 seconds, which is 39 minutes and 59 seconds; the label shows
        // whole minutes only, with hours padded to two digits.
        Assert.Equal("00小时39分钟", Menu.DurationTime.text);
        GameData.Instance.adTimes = 3;
        // Restarting AdState with two seconds left brings the countdown to zero within two
        // seconds. At zero the save holds a duration of 0, and adTimes drops from 3 to 1.
        Menu.time = 2;
        Menu.AdState();
        PlayerLoop.Run(2);
        Assert.Equal(0, Menu.time);
        GameData saved = Play.Reloaded();
        Assert.Equal(0, saved.AdDurantionTime);
        Assert.Equal(1, saved.adTimes);
    }

    [Fact]
    public void AdCountdownEndsAtZeroWhenTheGapIsLongerAndIsOPPOShowsNoAdPanel()
    {
        Play.NewGame();
        GameData.Instance.AdDurantionTime = 600;
        GameData.Instance.WriteADtime();
        // A 20-minute gap outlasts the 600 saved seconds, so the restored countdown is 0.
        Play.CloseFor(20);
        // IsOPPO is set after the save is written and before loading. With it, neither ad panel
        // nor the video button is shown.
        GameData.Instance.IsOPPO = true;
        Play.Load();
        Assert.Equal(0, Menu.time);
        Assert.False(Menu.haveAd.activeSelf);
        Assert.False(Menu.dontHaveAd.activeSelf);
        Assert.False(Menu.WatchVideo.gameObject.activeSelf);
    }

    [Fact]
    public void MenuButtonsAskForTheirPanelsOnlyAtTheirStepsAndWhenNoneIsOpen()
    {
        Play.Start();
        // Panel 14 needs an object so the first tap has something to show under UICalledManager.
        GameObject panel = Scene.Node("Panel", null);
        UICalledManager.Instance.Panels[14] = panel;
        // The buttons are listed in the order of their panel ids, so button i asks for panel 14 +
        // i.
        string[] buttons = { "BuyEpicUpdate", "Settings", "Task", "Stastistics", "NewCity", "WatchVideo", "Manager" };
        for (int i = 0; i < buttons.Length; i++)
        {
            Play.Tap("BG/BT_" + buttons[i]);
            Assert.Equal(14 + i, UICalledManager.Instance.OpenUIID);
            if (i == 0)
            {
                Assert.True(Play.Shown("UICalledManager/Panel"));
                Assert.False(AndroidTouch.Instance.IsCanControol);
                // While panel 14 is open, a second tap is ignored and OpenUIID keeps 14.
                Play.Tap("BG/BT_Settings");
                Assert.Equal(14, UICalledManager.Instance.OpenUIID);
            }
            // Marks no panel as open again so the next button is not blocked.
            UICalledManager.Instance.OpenUIID = -1;
        }

        // At tutorial step 44, Settings opens nothing while NewCity still opens panel 18.
        Teach.Instance.CurTeachStatus = 44;
        Play.Tap("BG/BT_Settings");
        Assert.Equal(-1, UICalledManager.Instance.OpenUIID);
        Play.Tap("BG/BT_NewCity");
        Assert.Equal(18, UICalledManager.Instance.OpenUIID);
    }

    [Fact]
    public void OneManagerMarksTheManagerButtonCompleteAndDisablesIt()
    {
        Play.NewGame();
        // One manager completes the manager button: its sprite changes, its label hides, and a tap
        // is reported as disabled and opens no panel.
        GameData.Instance.managerCount = 1;
        Play.Load();
        Assert.Same(Menu.managerComplete, Menu.Manager.image.sprite);
        Assert.False(Play.Shown("BG/BT_Manager/Text"));
        Assert.Equal("BG/BT_Manager is disabled\n", Play.Tap("BG/BT_Manager"));
        Assert.Equal(-1, UICalledManager.Instance.OpenUIID);
    }

    [Fact]
    public void TaskMarkerShowsWhenTheCurrentMissionIsDone()
    {
        Play.Start();
        Assert.False(Play.Shown("BG/BT_Task/complete"));
        // Level 25 of the first item finishes mission 1. Task1 refreshes the marker, and
        // OriginState puts back the incomplete look.
        GameData.Instance.itemCurrentLevel[0] = 25;
        Menu.Task1();
        Assert.True(Play.Shown("BG/BT_Task/complete"));
        Assert.False(Play.Shown("BG/BT_Task/imcomplete"));
        Menu.OriginState();
        Assert.False(Play.Shown("BG/BT_Task/complete"));
        Assert.True(Play.Shown("BG/BT_Task/imcomplete"));

        // Mission 12 is done at 20 trucks, as its panel says.
        GameData.Instance.completeCount = 12;
        GameData.Instance.TrackNum = 20;
        Menu.Task1();
        Assert.True(Play.Shown("BG/BT_Task/complete"));
    }

    [Fact]
    public void NewCityMarkerFollowsCanLvCityEveryTenSeconds()
    {
        Play.Start();
        Assert.True(Play.Shown("BG/BT_NewCity/imcomplete"));
        // Market level 10 qualifies for a new city, but the marker only changes at the ten-second
        // check: 9.9 seconds leave it unchanged and 0.1 more flips it.
        GameData.Instance.CurMarketlv = 10;
        PlayerLoop.Run(9.9f);
        Assert.False(Play.Shown("BG/BT_NewCity/complete"));
        PlayerLoop.Run(0.1f);
        Assert.True(Play.Shown("BG/BT_NewCity/complete"));
        Assert.False(Play.Shown("BG/BT_NewCity/imcomplete"));

        // With CityCounter at 5, the next check turns the marker back to incomplete even at market
        // level 10.
        GameData.Instance.CityCounter = 5;
        PlayerLoop.Run(10);
        Assert.False(Play.Shown("BG/BT_NewCity/complete"));
        Assert.True(Play.Shown("BG/BT_NewCity/imcomplete"));
    }

    [Fact]
    public void StartEventShowsTheEventButtonsMovingAndHidesThemInTime()
    {
        Play.Start();
        Menu.StartEvent();
        // One frame is enough for the three event buttons to appear.
        PlayerLoop.Step();
        Assert.True(Play.Shown("BG/BT_BusEvent") && Play.Shown("BG/BT_ExpressCheckoutEvent") && Play.Shown("BG/BT_FastTrackCashierEvent"));
        float x = Menu.BusEvent.transform.position.x;
        // The bus button moves 20 units in one second, the speed the test expects it to be given.
        PlayerLoop.Run(1);
        Assert.Equal(x + 20, Menu.BusEvent.transform.position.x, 2);
        // At 30 seconds the fast-track button is gone while the bus stays; by 60 seconds the bus
        // is gone too.
        PlayerLoop.Run(29);
        Assert.False(Play.Shown("BG/BT_FastTrackCashierEvent"));
        Assert.True(Play.Shown("BG/BT_BusEvent"));
        PlayerLoop.Run(30);
        Assert.False(Play.Shown("BG/BT_BusEvent"));

        Menu.StartEvent4();
        PlayerLoop.Step();
        Assert.True(Play.Shown("BG/BT_AdvertisementEvent"));
        // StopAllEvent hides every event button and also stops pending timers, since nothing comes
        // back in the next 240 seconds.
        Menu.StopAllEvent();
        AssertNoEventShown();
        PlayerLoop.Run(240);
        AssertNoEventShown();
    }

    [Fact]
    public void DelayedAdvertisementAndTheTutorialsEndScheduleTheirEventsOnce()
    {
        Play.Start();
        Menu.StartEvent4Delay();
        // TeachIsOver is read and cleared on the next frame, so the end of the tutorial schedules
        // its events only once.
        Menu.TeachIsOver = true;
        PlayerLoop.Step();
        Assert.False(Menu.TeachIsOver);
        // Counted from that frame, express checkout appears at 35 seconds, fast track 20 seconds
        // later at 55, and the advertisement at 600.
        PlayerLoop.Run(34.9f);
        Assert.False(Play.Shown("BG/BT_ExpressCheckoutEvent"));
        PlayerLoop.Run(0.1f);
        Assert.True(Play.Shown("BG/BT_ExpressCheckoutEvent"));
        PlayerLoop.Run(20);
        Assert.True(Play.Shown("BG/BT_FastTrackCashierEvent"));
        PlayerLoop.Run(544.9f);
        Assert.False(Play.Shown("BG/BT_AdvertisementEvent"));
        PlayerLoop.Run(0.1f);
        Assert.True(Play.Shown("BG/BT_AdvertisementEvent"));
    }

    [Fact]
    public void IsOPPOSchedulesNoEvent()
    {
        Play.NewGame();
        GameData.Instance.IsOPPO = true;
        Play.Load();
        // With IsOPPO loaded, neither the event starters nor the end of the tutorial shows an
        // event within 60 seconds.
        Menu.StartEvent();
        Menu.StartEvent4();
        Menu.TeachIsOver = true;
        PlayerLoop.Run(60);
        AssertNoEventShown();
    }

    [Fact]
    public void EventButtonsAskForTheirPanelsOutsideTutorialSteps41To48()
    {
        Play.Start();
        for (int id = 0; id < 4; id++)
        {
            // Event ids 0 to 3 open panels 21 to 24. Checking another event while one is open
            // leaves OpenUIID unchanged.
            Menu.CheckEvent(id);
            Assert.Equal(21 + id, UICalledManager.Instance.OpenUIID);
            Menu.CheckEvent((id + 1) % 4);
            Assert.Equal(21 + id, UICalledManager.Instance.OpenUIID);
            UICalledManager.Instance.OpenUIID = -1;
        }
        // Step 41 falls within tutorial steps 41 to 48, where events open no panel.
        Teach.Instance.CurTeachStatus = 41;
        Menu.CheckEvent(0);
        Assert.Equal(-1, UICalledManager.Instance.OpenUIID);
    }

    [Fact]
    public void EventTimersCountDownAndHideAtZero()
    {
        Play.Start();
        Menu.SetExpressCheckOutGoA();
        Menu.SetFastTrackCashierGoA();
        // Express checkout starts at 120 seconds and fast track at 30, shown as minutes and
        // two-digit seconds: 5 seconds in gives 1:55 and 0:25.
        PlayerLoop.Run(5);
        Assert.Equal("1:55", Menu.ExpressCheckoutTimeText.text);
        Assert.Equal("0:25", Menu.FastTrackCashierTimeText.text);
        // At 30.1 seconds fast track reads 0:00 and hides; express checkout does the same after
        // 120.1.
        PlayerLoop.Run(25.1f);
        Assert.Equal("0:00", Menu.FastTrackCashierTimeText.text);
        Assert.False(Menu.FastTrackCashierTimeGo.activeSelf);
        Assert.True(Menu.ExpressCheckoutTimeGo.activeSelf);
        PlayerLoop.Run(90);
        Assert.Equal("0:00", Menu.ExpressCheckoutTimeText.text);
        Assert.False(Menu.ExpressCheckoutTimeGo.activeSelf);

        Menu.SetExpressCheckOutGoA();
        Menu.SetFastTrackCashierGoA();
        // AllClear zeroes the saved express countdown even when it holds 100, and both timers hide
        // within a second.
        GameData.Instance.ExpressCheckoutCountDown = 100;
        Menu.AllClear();
        PlayerLoop.Run(1);
        Assert.False(Menu.ExpressCheckoutTimeGo.activeSelf || Menu.FastTrackCashierTimeGo.activeSelf);
        Assert.Equal("0:00", Menu.ExpressCheckoutTimeText.text);
        Assert.Equal(0, GameData.Instance.ExpressCheckoutCountDown);
    }

    [Fact]
    public void UpdateCityClearsTheEventsAndMovesToTheNextCity()
    {
        Play.NewGame();
        // Market level 10 makes the city ready to leave, and the counter, profit and ad values are
        // set so that each of UpdateCity's resets shows.
        GameData.Instance.CurMarketlv = 10;
        GameData.Instance.CounterNum = 11;
        GameData.Instance.AreaProfit[3] = 500;
        GameData.Instance.AdDurantionTime = 100;
        Play.Load();
        Menu.StartEvent();
        Menu.SetExpressCheckOutGoA();
        PlayerLoop.Run(1);
        Assert.True(Play.Shown("BG/BT_NewCity/complete"));

        // UpdateCity hides the event buttons and the express timer, leaves only the first of the
        // first two shops active, and cancels pending events.
        Menu.UpdateCity();
        Assert.False(Play.Shown("BG/BT_BusEvent") || Play.Shown("BG/BT_ExpressCheckoutEvent") || Play.Shown("BG/BT_FastTrackCashierEvent"));
        Assert.False(Menu.ExpressCheckoutTimeGo.activeSelf);
        Assert.Equal(new[] { true, false }, MarketManager.Instance.ShopList.Take(2).Select(s => s.activeSelf));
        PlayerLoop.Run(200);
        Assert.False(Play.Shown("BG/BT_BusEvent"));
        Assert.True(Play.Shown("BG/BT_NewCity/imcomplete"));
        // The ad countdown, loaded at 100, dropped to 99 in the second before UpdateCity and stays
        // there through 200 more seconds.
        Assert.Equal(99, Menu.time);
        GameData saved = Play.Reloaded();
        // The save then holds the next city: CityCounter 2, market level 0, CounterNum 1 and area
        // 3's profit cleared.
        Assert.Equal((2, 0, 1), (saved.CityCounter, saved.CurMarketlv, saved.CounterNum));
        Assert.Equal(0, saved.AreaProfit[3]);
    }

    [Fact]
    public void FixPosRaisesTheMenuAndPinsTheBottomButtons()
    {
        Play.Start();
        // Screen.height is set above the stub's 1136 before FixPos. FixPos raises the banner and
        // the menu by 72 and places the bottom buttons at y 10.
        Screen.height = 1280;
        float banner = UI_ProfitBanner.instance.transform.position.y;
        Menu.FixPos();
        Assert.Equal(banner + 72, UI_ProfitBanner.instance.transform.position.y);
        Assert.Equal(72, Menu.transform.position.y);
        Assert.All(new[] { Menu.Settings.transform, Menu.BuyEpicUpdate.transform, Menu.WatchVideo.transform, Menu.dontHaveAd.transform, Menu.haveAd.transform },
            t => Assert.Equal(10, t.position.y));
        // GetNewCityPos gives (510, 842) while the button exists, and an x of 1 once NewCity is
        // null.
        Vector3 offset = Menu.GetNewCityPos();
        Assert.Equal((510f, 842f), (offset.x, offset.y));
        Menu.NewCity = null;
        Assert.Equal(1, Menu.GetNewCityPos().x);
    }
}
