/*
 * Drives the main menu through typed commands and checks what it shows, plays and saves. Each test
 * inherits a fresh run from Session: a new PlayerPrefs file and a restarted program, so gold,
 * volumes and rankings start from that empty state. Commands such as "click", "slide", "key" and
 * "wait" go through Do, and results are read back by scene path with Active, Label, Sound and
 * Printed. Tests that call StartProgram again check what survives a restart.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Session
{
    [Fact]
    public void MenuOpensWithButtonsSlidingInAndMusicAtStoredVolume()
    {
        // The volume is saved before StartProgram because the constructor's own start ran before
        // it was set, so only the restarted program can read it.
        PlayerPrefs.SetFloat("musicVolume", 0.3f);
        PlayerPrefs.Save();
        StartProgram();
        // Right after start the play button sits at x 1400 and must slide to 0, to three decimal
        // places, within 1.1 seconds.
        Assert.Equal(1400, Active("MainUI/MainMenu/play").transform.position.x);
        Do("wait 1.1");
        Assert.Equal(0, Active("MainUI/MainMenu/play").transform.position.x, 3);
        Assert.True(Sound(Global.AU_MENU).isPlaying);
        Assert.Equal(0.3f, Sound(Global.AU_MENU).volume);
        Assert.Null(Active("MainUI/HelpDlg"));
    }

    [Fact]
    public void HelpOpensRatesAndGoesBack()
    {
        Do("click help");
        Assert.NotNull(Active("MainUI/HelpDlg"));
        Assert.Null(Active("MainUI/MainMenu"));
        Do("click rate");
        Assert.True(Printed("[url] market://details?id=" + Global.APP_ID));
        Do("click backBtn");
        Assert.Null(Active("MainUI/HelpDlg"));
        Assert.NotNull(Active("MainUI/MainMenu"));
    }

    [Fact]
    public void OptionSlidersChangeVolumesKeptForTheNextRun()
    {
        Do("click option");
        UISlider music = Active("MainUI/OptionDlg/DragPanel/ItemLayer/MusicVolume").GetComponent<UISlider>();
        // A fresh prefs file gives music 1 and the gravity sensor 0.5.
        Assert.Equal(1, music.value);
        Assert.Equal(0.5f, Active("MainUI/OptionDlg/DragPanel/ItemLayer/GravitySensor").GetComponent<UISlider>().value);
        Do("slide MusicVolume 0.4", "slide SoundVolume 0.2", "slide GravitySensor 0.8");
        Assert.Equal(0.4f, Sound(Global.AU_MENU).volume);
        // Back leaves the options, then Escape opens the exit dialog and ok quits; the Escape test
        // shows that this quit saves PlayerPrefs, so the next StartProgram reads the new values.
        Do("click backBtn", "key Escape", "click ok");
        StartProgram();
        Do("click option");
        Assert.Equal(0.4f, Sound(Global.AU_MENU).volume);
        Assert.Equal(0.2f, LocalDB.soundVolume);
        Assert.Equal(0.8f, Active("MainUI/OptionDlg/DragPanel/ItemLayer/GravitySensor").GetComponent<UISlider>().value);
    }

    [Fact]
    public void RankingListsBestFirstAndGoesBack()
    {
        LocalDB.addScore("Ann", 300);
        LocalDB.addScore("Bob", 500);
        Do("click rank");
        // Carriage returns are stripped so the check holds whatever line ending the label uses;
        // Bob's 500 ranks above Ann's 300 although it was added later.
        Assert.Equal("1. Bob 500\n2. Ann 300", Label("MainUI/RankDlg/list").Replace("\r", ""));
        Do("click backBtn");
        Assert.Null(Active("MainUI/RankDlg"));
        Assert.NotNull(Active("MainUI/MainMenu"));
    }

    [Fact]
    public void BikeIsChosenBoughtAndRaced()
    {
        // 600 gold against the 500 price leaves 100 after the purchase.
        LocalDB.gold = 600;
        Do("click play", "click next");
        Assert.Equal("Racer", Label("MainUI/SelectCarDlg/motoName"));
        Assert.Equal("500", Label("MainUI/SelectCarDlg/price"));
        Do("click buy");
        Assert.Equal("Bought", Label("MainUI/SelectCarDlg/price"));
        Assert.Equal("100", Label("MainUI/SelectCarDlg/gold"));
        Do("click start");
        Assert.True(Printed("[scene] Game"));
        Do("wait 6");
        // After the countdown this bike settles at 70, while the bike a race starts on by default
        // settles at 60.
        Assert.Equal(70, Bike.MotoMoveSpeed);
        Assert.Equal("70KM/H", Label("GameUI/title/speed"));
    }

    [Fact]
    public void ShortOfGoldBuysNothingAndAWatchedRewardAdCreditsGold()
    {
        // 100 gold is short of the 500 price, so buying opens the warning and changes neither
        // label; the 300 reward then lifts gold to 400 on screen and in PlayerPrefs at once.
        LocalDB.gold = 100;
        Do("click play", "click next", "click buy");
        Assert.NotNull(Active("MainUI/NotEnoughGoldDlg"));
        Assert.Equal("100", Label("MainUI/SelectCarDlg/gold"));
        Assert.Equal("500", Label("MainUI/SelectCarDlg/price"));
        Do("click ok");
        Assert.True(Printed("[ad] reward ad"));
        Assert.Null(Active("MainUI/NotEnoughGoldDlg"));
        Do("reward 300");
        Assert.Equal("400", Label("MainUI/SelectCarDlg/gold"));
        Assert.Equal(400, PlayerPrefs.GetInt("gold"));
    }

    [Fact]
    public void UnboughtBikeDoesNotStart()
    {
        // Gold is ample here, so the refusal comes from the bike not being bought; the selection
        // stays at 0 and no scene load is printed.
        LocalDB.gold = 5000;
        Do("click play", "click next", "click start");
        Assert.NotNull(Active("MainUI/MessageDlg"));
        Do("wait 1");
        Assert.False(Printed("[scene] Game"));
        Assert.Equal(0, LocalDB.selectCar);
        Do("click ok");
        Assert.Null(Active("MainUI/MessageDlg"));
    }

    [Fact]
    public void EscapeOrHomeAsksBeforeQuitting()
    {
        Do("key Escape");
        Assert.NotNull(Active("MainUI/ExitDlg"));
        Do("click cancel");
        Assert.Null(Active("MainUI/ExitDlg"));
        Assert.False(Host.QuitRequested);
        // Gold is set after the cancel, so the saved 42 shows the Home quit writing it.
        LocalDB.gold = 42;
        Do("key Home", "click ok");
        Assert.True(Host.QuitRequested);
        Assert.Equal(42, PlayerPrefs.GetInt("gold"));
    }

    [Fact]
    public void MoreGamesAndBannerAds()
    {
        Do("click more");
        Assert.True(Printed("[ad] more games"));
        Do("click play");
        Assert.True(Printed("[ad] banner MB"));
    }

    [Fact]
    public void HandHintClampsItsId()
    {
        HandDlg hand = GameObject.Find("/UIRoot/Camera/Anchor/MainUI").transform.Find("HandDlg").GetComponent<HandDlg>();
        // Positions is static, so entries are set before Show; -1 is clamped to the first hint (x
        // 5) and 9 to the fifth (y 20), and the texts follow the same clamped ids.
        HandDlg.Positions[0] = new Vector3(5, 6, 0);
        HandDlg.Positions[4] = new Vector3(10, 20, 0);
        hand.Show(-1);
        Assert.Equal("See all the achievements\n you can be got.", Label("MainUI/HandDlg/content"));
        Assert.Equal(5, hand.transform.localPosition.x);
        hand.Show(9);
        Assert.Equal("Buy this better moto", Label("MainUI/HandDlg/content"));
        Assert.Equal(20, hand.transform.localPosition.y);
        Assert.Equal(-100, hand.transform.Find("pointerContainer").localPosition.y);
    }

    [Fact]
    public void FrameCirclesItsPieces()
    {
        Transform one = Active("MainUI/MainMenu/frame/pieceOne").transform;
        Do("wait 1");
        // One second in, pieceOne has moved past x 50 at height 0, and 1.5 seconds later it is
        // below -20, so it follows a curve.
        Assert.True(one.position.x > 50);
        Assert.Equal(0, one.position.y, 3);
        Do("wait 1.5");
        Assert.True(one.position.y < -20);
    }
}
