/*
 * Opens the mission panel through the menu's Task button and checks what it shows and pays.
 * OpenMissions taps the button, lets one frame pass and then finds the panel by name. Tests then
 * tap the panel's buttons and read GameData, the spawned money effects and the save.
 * GameData.completeCount picks the current mission. Each test seeds it, or the progress values,
 * before Play.Load so the panel starts at a known mission. The last test checks the number format
 * for prices without opening the panel.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class MissionTests
{
    private static UI_Task OpenMissions()
    {
        Play.Tap("BG/BT_Task");
        PlayerLoop.Step();
        return GameObject.Find("UI_Task").GetComponent<UI_Task>();
    }

    [Fact]
    public void TheTaskButtonOpensTheCurrentMissionWithItsProgress()
    {
        Play.NewGame();
        // Progress comes from itemCurrentLevel1: with it at 10 the panel shows 10 of 25 even
        // though itemCurrentLevel is 4, and the claim button stays disabled.
        GameData.Instance.itemCurrentLevel[0] = 4;
        GameData.Instance.itemCurrentLevel1[0] = 10;
        Play.Load();
        UI_Task panel = OpenMissions();
        Assert.Equal(16, UICalledManager.Instance.OpenUIID);
        Assert.False(AndroidTouch.Instance.IsCanControol);
        Assert.True(Play.Shown("FullScreenMaskManager/Mask"));
        Assert.Equal(("任务1", "将商品1升到25级", "10", "25", "1000"),
            (panel.taskName.text, panel.taskDescription.text, panel.minText.text, panel.maxText.text, panel.rewardNum.text));
        Assert.Equal((10f, 25f), (panel.slider.value, panel.slider.maxValue));
        Assert.Same(panel.type1Img, panel.rewardImage.sprite);
        Assert.Same(panel.imcompleteSprite, panel.getReward.image.sprite);
        Assert.Same(panel.imcompleteLogo, panel.state.sprite);
        Assert.Equal("UI_Task/BT_GetReward is disabled\n", Play.Tap("UI_Task/BT_GetReward"));
        Assert.Equal(0, GameData.Instance.completeCount);
    }

    [Fact]
    public void ClaimingPaysTheCashRewardShowsItAndLoadsTheNextMission()
    {
        Play.NewGame();
        GameData.Instance.itemCurrentLevel[0] = 25;
        // Serving 20 in area 0 completes mission 2 as well. After the claim, the next mission
        // therefore opens already done at 20, and the menu marker stays complete.
        GameData.Instance.AreaServerdNum[0] = 20;
        Play.Load();
        UI_Task panel = OpenMissions();
        Assert.Same(panel.completeSprite, panel.getReward.image.sprite);
        Assert.Same(panel.completeLogo, panel.state.sprite);
        Assert.True(panel.task.activeSelf);

        // Play.Log gathers the console output during the tap, where the stub AudioSource prints
        // each PlayOneShot with the clip's name.
        string log = Play.Log(() => Play.Tap("UI_Task/BT_GetReward"));
        Assert.Contains("PlayOneShot 8", log);
        Assert.Equal(1000, GameData.Instance.Cash);
        Transform effect = GameObject.Find("EffectManager/ScattersMoneyShow").transform;
        Assert.Equal("1,000", effect.Find("Money").GetComponent<TextMeshPro>().text);
        Assert.Equal(-1, UICalledManager.Instance.OpenUIID);
        Assert.True(AndroidTouch.Instance.IsCanControol);
        Assert.False(Play.Shown("FullScreenMaskManager/Mask"));
        Assert.False(Play.Shown("UI_Task"));
        Assert.Equal(("任务2", "20"), (panel.taskName.text, panel.minText.text));
        Assert.True(Play.Shown("BG/BT_Task/complete"));
        Assert.Equal(1, Play.Reloaded().completeCount);

        // Two seconds later the money effect is inactive, and the panel is no longer under
        // UICalledManager.
        PlayerLoop.Run(2);
        Assert.False(effect.gameObject.activeSelf);
        Assert.Null(GameObject.Find("UICalledManager/UI_Task"));
        OpenMissions();
        // Mission 2 pays 2000, for a total of 3000. The pool makes the same inactive effect active
        // again, now reading 2,000.
        Play.Tap("UI_Task/BT_GetReward");
        Assert.Equal(3000, GameData.Instance.Cash);
        Assert.Same(effect, GameObject.Find("EffectManager/ScattersMoneyShow").transform);
        Assert.Equal("2,000", effect.Find("Money").GetComponent<TextMeshPro>().text);
    }

    [Fact]
    public void ClaimingTheFifthMissionPaysDiamonds()
    {
        Play.NewGame();
        // completeCount 4 selects mission 5. Its goal of 2 is met by CounterNum1 = 2, and it pays
        // 20 diamonds rather than cash.
        GameData.Instance.completeCount = 4;
        GameData.Instance.CounterNum1 = 2;
        Play.Load();
        UI_Task panel = OpenMissions();
        Assert.Equal(("2", "2", "20"), (panel.minText.text, panel.maxText.text, panel.rewardNum.text));
        Assert.Same(panel.type2Img, panel.rewardImage.sprite);
        Play.Tap("UI_Task/BT_GetReward");
        Assert.Equal(20, GameData.Instance.Diamond);
        Assert.Equal(0, GameData.Instance.Cash);
        Assert.Equal("20", GameObject.Find("EffectManager/ScattersDiamondShow/Money").GetComponent<TextMeshPro>().text);
    }

    [Fact]
    public void ClaimingTheLastMissionPaysItAndClosesThePanel()
    {
        Play.NewGame();
        // completeCount 38 selects the last mission, which CounterNum 10 meets. Claiming pays
        // 39000, saves 39 and closes the panel, and the marker then reads incomplete.
        GameData.Instance.completeCount = 38;
        GameData.Instance.CounterNum = 10;
        Play.Load();
        Assert.True(Play.Shown("BG/BT_Task/complete"));
        OpenMissions();
        Play.Tap("UI_Task/BT_GetReward");
        Assert.Equal(39000, GameData.Instance.Cash);
        Assert.Equal(39, Play.Reloaded().completeCount);
        Assert.False(Play.Shown("UI_Task"));
        Assert.False(Play.Shown("BG/BT_Task/complete"));
        Assert.True(Play.Shown("BG/BT_Task/imcomplete"));
    }

    [Fact]
    public void CloseAndGoToStoreGiveBackControl()
    {
        Play.Start();
        OpenMissions();
        // The level is raised while the panel is open, so closing the panel must refresh the menu
        // marker to complete.
        GameData.Instance.itemCurrentLevel[0] = 25;
        string log = Play.Log(() => Play.Tap("UI_Task/BT_Back"));
        PlayerLoop.Step();
        Assert.Contains("PlayOneShot 10", log);
        Assert.Equal(-1, UICalledManager.Instance.OpenUIID);
        Assert.True(AndroidTouch.Instance.IsCanControol);
        Assert.False(Play.Shown("FullScreenMaskManager/Mask"));
        Assert.True(Play.Shown("BG/BT_Task/complete"));
        Assert.False(Play.Shown("UI_Task"));

        OpenMissions();
        // GoToStore also closes the panel and gives back control.
        Play.Tap("UI_Task/BT_GoToStore");
        Assert.Equal(-1, UICalledManager.Instance.OpenUIID);
        Assert.True(AndroidTouch.Instance.IsCanControol);
    }

    [Fact]
    public void TheNewCityTutorialClosesTheOpenMissionPanel()
    {
        Play.Start();
        OpenMissions();
        // Setting IsStartNewCityTeach closes the open panel on the next frame.
        MarketManager.Instance.IsStartNewCityTeach = 1;
        PlayerLoop.Step();
        Assert.False(Play.Shown("UI_Task"));
    }

    [Fact]
    public void EachCostIsWrittenAsTheOfficeLabelsIt()
    {
        // Numbers below a billion get thousands commas. From a billion up they get three decimals
        // and a suffix letter, so 2500000000 gives 2.500B while 999999999 stays in comma form.
        Assert.Equal(new[] { "10,000", "2,500,000", "1.000B", "1.000T", "1.000q", "1.000Q", "5.000S", "10.000N", "500.000d", "1.000Qd" },
            new GameData().Cost.Select(cost => FormatChange.instance.NumberFormatChange(cost.ToString())));
        Assert.Equal("2.500B", FormatChange.instance.NumberFormatChange("2500000000"));
        Assert.Equal("999,999,999", FormatChange.instance.NumberFormatChange("999999999"));
    }
}
