/*
 * Plays races from the menu through typed commands and checks the countdown, speed, steering, HUD,
 * crashes, pause and game-over flow. Session's Race clicks play and start and waits 3 seconds past
 * the countdown. Crash tilts hard for 3 seconds and straightens. GameOver races, crashes and
 * declines the ad. Timing is driven by "wait", so expected speeds and positions are tied to those
 * durations. Bike reads the moto control held by the running Game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : Session
{
    [Fact]
    public void CountdownThenRaceUpToMinimumSpeedWithMusicAndBanner()
    {
        // Half a second into the countdown it shows 3 and a second later 2, with the bike still at
        // speed 0.
        Do("click play", "click start", "wait 0.5");
        Assert.NotNull(Active("GameDlg/CountDown/3"));
        Do("wait 1");
        Assert.NotNull(Active("GameDlg/CountDown/2"));
        Assert.Equal(Game.GameState.Countdown, Game.Instance.NowGameState);
        Assert.Equal(0, Bike.MotoMoveSpeed);
        Assert.True(Sound(Global.AU_GAMEBG).isPlaying);
        // One banner line comes from clicking play, as the menu tests expect, and a second is
        // expected once the game starts.
        Assert.Equal(2, Host.Printed.Count(line => line == "[ad] banner MB"));
        // At 3 seconds after start the countdown is gone and the race runs; 2.5 seconds more bring
        // the bike to its minimum of 60.
        Do("wait 1.5");
        Assert.Null(Active("GameDlg/CountDown"));
        Assert.Equal(Game.GameState.Run, Game.Instance.NowGameState);
        Assert.NotNull(Active("GameUI/title"));
        Do("wait 2.5");
        Assert.Equal(60, Bike.MotoMoveSpeed);
        Assert.True(Bike.transform.position.z > 100);
    }

    [Fact]
    public void TiltSteersAndLeansScaledByTheGravitySetting()
    {
        Race();
        Do("wait 3", "tilt 0.2", "wait 0.5");
        float firstX = Bike.transform.position.x;
        Assert.True(firstX > 0.5f);
        float lean = Bike.transform.eulerAngles.z;
        // Unity reports angles from 0 to 360, so a small lean to one side reads just under 360;
        // the camera rolls by the same angle.
        Assert.True(lean > 300 && lean < 359);
        Assert.Equal(lean, Camera.main.transform.eulerAngles.z, 2);
        // With the sensor setting lowered to 0.25, half a second of the same 0.2 tilt moves the
        // bike 0.6 further sideways.
        LocalDB.gravitySensor = 0.25f;
        Do("wait 0.5");
        Assert.Equal(0.6f, Bike.transform.position.x - firstX, 2);
    }

    [Fact]
    public void PedalSpeedsUpToMaxWithSpeedLinesAndEasesBack()
    {
        Race();
        Do("wait 3", "press SpeedUpGravitySensor", "wait 3");
        // Three seconds of pedal reach the 120 cap; after release speed is 100 to 110 at half a
        // second and back at 60 two seconds later.
        Assert.Equal(120, Bike.MotoMoveSpeed);
        Assert.NotNull(Active("/MainCamera/speedLine"));
        Assert.Equal("120", Bike.transform.Find("Headstock/Dashboard/Display").GetComponent<UILabel>().text);
        Do("release SpeedUpGravitySensor", "wait 0.5");
        Assert.Null(Active("/MainCamera/speedLine"));
        Assert.InRange(Bike.MotoMoveSpeed, 100, 110);
        Do("wait 2");
        Assert.Equal(60, Bike.MotoMoveSpeed);
    }

    [Fact]
    public void PedalWithoutSimulationLetsGoAtOnceAndANegativeLimitRampsDownToIt()
    {
        Race();
        GameButtonControl pedal = Active("GameUI/controlGravitySensor/SpeedDownGravitySensor").GetComponent<GameButtonControl>();
        // With simulate off the input jumps straight to 1 and straight back to 0.
        pedal.simulate = false;
        Do("press SpeedDownGravitySensor");
        Assert.Equal(1, pedal.inputValue);
        Do("release SpeedDownGravitySensor");
        Assert.Equal(0, pedal.inputValue);
        pedal.simulate = true;
        // With simulate on and a limit of -1, the input is -0.5 after one second, so it reaches -1
        // after about two; three seconds after release it is 0 again.
        pedal.maxValue = -1;
        Do("press SpeedDownGravitySensor", "wait 1");
        Assert.Equal(-0.5f, pedal.inputValue, 1);
        Do("wait 2");
        Assert.Equal(-1, pedal.inputValue);
        Do("release SpeedDownGravitySensor", "wait 3");
        Assert.Equal(0, pedal.inputValue);
    }

    [Fact]
    public void HudShowsTimeSpeedDistanceScoreHighSpeedOvertakesAndCombo()
    {
        Race();
        Do("wait 3", "press SpeedUpGravitySensor", "wait 3");
        // The patterns fix the formats: minutes and seconds with hundredths under ten seconds, and
        // distance below one kilometre with two decimals.
        Assert.Matches(@"^00:0\d\.\d\d$", Label("GameUI/title/time"));
        Assert.Equal("120KM/H", Label("GameUI/title/speed"));
        Assert.Matches(@"^0\.\d\dKM$", Label("GameUI/title/distance"));
        Assert.True(int.Parse(Label("GameUI/title/score")) > 0);
        Assert.True(float.Parse(Label("GameUI/highSpeed/num")) > 1);
        Assert.NotNull(Active("GameUI/overtake"));
        Assert.True(int.Parse(Label("GameUI/combo/num")) > 1);
    }

    [Fact]
    public void RoadPiecesAreRecycledAheadAndCarsSpawnedAndRemovedBehind()
    {
        Race();
        Do("wait 12");
        float cameraZ = Camera.main.transform.position.z;
        SceneObject[] pieces = GameScene.Instance.GetComponentsInChildren<SceneObject>();
        // After 12 seconds only two road pieces exist, yet one ends more than 200 ahead of the
        // camera, so pieces are reused ahead; every live car is at most 10 behind the camera.
        Assert.Equal(2, pieces.Length);
        Assert.True(pieces.Max(piece => piece.transform.position.z + piece.sceneLength) > cameraZ + 200);
        Assert.True(cameraZ > 600);
        Assert.NotEmpty(NpcCarManager.Instance.activeNpcCars);
        Assert.All(NpcCarManager.Instance.activeNpcCars, car => Assert.True(car.transform.position.z > cameraZ - 10));
        Assert.True(Bike.overtakeAddScore >= 30);
    }

    [Fact]
    public void CrashIntoACarBreaksGlassTumblesTheCameraAndOffersTheAd()
    {
        Race();
        // The 0.25 tilt held for one second leaves the bike between 1 and 4 sideways; the
        // eight-second wait covers the crash and the camera's fall.
        Do("wait 2.5", "tilt 0.25", "wait 1", "tilt 0", "wait 8");
        Assert.InRange(Bike.transform.position.x, 1, 4);
        Assert.True(Printed("[audio] play Crash"));
        Assert.Equal(Game.GameState.Over, Game.Instance.NowGameState);
        Assert.NotNull(Active("GameUI/brokenGlass"));
        Assert.True(Camera.main.transform.position.y < 1);
        // A camera below height 1 with a non-zero pitch marks the tumble.
        Assert.NotEqual(0, Camera.main.transform.eulerAngles.x);
        Assert.NotNull(Active("GameDlg/WatchAdDlg"));
    }

    [Fact]
    public void WatchedAdContinuesTheRaceWithTheScoreKept()
    {
        Race();
        Do("wait 4");
        Crash();
        int score = GameUI.Instance.GameUIScore;
        Do("click ok");
        Assert.True(Printed("[ad] reward ad"));
        // The reward command completes the ad; the race runs again with the bike back at x 0 and
        // the score growing from where it stood.
        Do("reward 1");
        Assert.Null(Active("GameDlg/WatchAdDlg"));
        Assert.Equal(Game.GameState.Run, Game.Instance.NowGameState);
        Assert.Equal(0, Bike.transform.position.x);
        Do("wait 3");
        Assert.True(GameUI.Instance.GameUIScore > score);
        Assert.True(Bike.MotoMoveSpeed > 0);
    }

    [Fact]
    public void GameOverShowsScoreBestAndGoldCreditedAndSavedWithRecordAndBoxAd()
    {
        LocalDB.addScore("Low", 5);
        // The one stored score of 5 is the best, so a score above 5 beats it and the record mark
        // shows.
        GameOver();
        int score = GameUI.Instance.GameUIScore;
        Assert.True(Printed("[ad] ad passlevel"));
        Assert.Equal(score.ToString(), Label("GameDlg/DlgOver/panel/highScore/Score"));
        Assert.Equal("5", Label("GameDlg/DlgOver/panel/highScore/HighScore"));
        // Gold is the score divided by ten with integer division, so 1234 gives 123, and because
        // the prefs file starts empty that is also the saved total.
        Assert.Equal((score / 10).ToString(), Label("GameDlg/DlgOver/panel/highScore/Gold"));
        Assert.Equal(score / 10, PlayerPrefs.GetInt("gold"));
        Assert.NotNull(Active("GameDlg/DlgOver/panel/highScore/Record"));
        Do("click Box");
        Assert.True(Printed("[ad] ad custom"));
    }

    [Fact]
    public void SubmittedNameEntersTheRanking()
    {
        GameOver();
        Do("type submitText Ann", "click Submit");
        // The ranking starts empty on fresh prefs, so the submitted name lands first; the submit
        // control hides and the input shows its placeholder again.
        Assert.Equal("Ann", LocalDB.rankList[0].name);
        Assert.Equal(GameUI.Instance.GameUIScore, LocalDB.rankList[0].score);
        Assert.Null(Active("GameDlg/DlgOver/Submit"));
        Assert.Equal("Enter Name", Active("GameDlg/DlgOver/panel").transform.Find("submitText").GetComponent<UIInput>().value);
    }

    [Fact]
    public void RestartFromThePauseMenuStartsANewCountdown()
    {
        Race();
        // Restart sets score and bike z back to 0 and runs a new 3-second countdown.
        Do("wait 3", "click pause", "click Restart");
        Assert.NotNull(Active("GameDlg/CountDown"));
        Assert.Null(Active("GameDlg/DlgPause"));
        Assert.Equal(0, GameUI.Instance.GameUIScore);
        Assert.Equal(0, Bike.transform.position.z);
        Do("wait 3");
        Assert.Equal(Game.GameState.Run, Game.Instance.NowGameState);
        Assert.True(Bike.transform.position.z > 0);
    }

    [Fact]
    public void PauseStopsEverythingUntilResumeAndItsMenuLeavesTheRace()
    {
        Race();
        Do("wait 3", "click pause");
        Assert.True(Printed("[ad] ad pause"));
        Assert.NotNull(Active("GameDlg/DlgPause"));
        Assert.Null(Active("GameUI/pause"));
        // Positions and score are taken while paused; a second later neither the bike nor the
        // first car has moved.
        float bikeZ = Bike.transform.position.z;
        float carZ = NpcCarManager.Instance.activeNpcCars[0].transform.position.z;
        int score = GameUI.Instance.GameUIScore;
        Do("wait 1");
        Assert.Equal(bikeZ, Bike.transform.position.z);
        Assert.Equal(carZ, NpcCarManager.Instance.activeNpcCars[0].transform.position.z);
        Do("click Resume", "wait 1");
        Assert.Null(Active("GameDlg/DlgPause"));
        Assert.NotNull(Active("GameUI/pause"));
        Assert.True(Bike.transform.position.z > bikeZ + 50);
        Assert.True(GameUI.Instance.GameUIScore > score);
        Do("click pause", "click Menu", "wait 0.1");
        Assert.True(Printed("[ad] close banner"));
        Assert.NotNull(Active("MainUI/MainMenu"));
    }

    [Fact]
    public void OptionsFromPauseOrGameOverReturnToThem()
    {
        Race();
        Do("wait 2", "click pause", "click Option");
        Assert.NotNull(Active("GameDlg/OptionDlg"));
        Assert.Null(Active("GameDlg/DlgPause"));
        Do("click backBtn");
        Assert.Null(Active("GameDlg/OptionDlg"));
        Assert.NotNull(Active("GameDlg/DlgPause"));
        Do("click Resume", "wait 1");
        Crash();
        // After the crash, cancel turns down the ad and the wait lets the game-over dialog open;
        // Option then hides it until back restores it.
        Do("click cancel", "wait 1", "click Option");
        Assert.Null(Active("GameDlg/DlgOver"));
        Do("click backBtn", "wait 1");
        Assert.NotNull(Active("GameDlg/DlgOver/panel/highScore"));
    }

    [Fact]
    public void BackToTheMenuKeepsTheProgress()
    {
        GameOver();
        int gold = LocalDB.gold;
        // Gold from the finished race is positive, and after a restart the bike selector shows the
        // same amount.
        Assert.True(gold > 0);
        Do("click Menu", "wait 0.1");
        Assert.NotNull(Active("MainUI/MainMenu"));
        StartProgram();
        Do("click play");
        Assert.Equal(gold.ToString(), Label("MainUI/SelectCarDlg/gold"));
    }

    [Fact]
    public void EngineSoundFollowsSpeedCappedByTheSoundVolume()
    {
        Race();
        Do("wait 3");
        AudioSource engine = Sound("Engine");
        Assert.True(engine.isPlaying);
        // At 60 the engine pitch is about 1 and volume about 0.85; at 120 pitch doubles to about 2
        // while volume is held to the 0.3 sound setting.
        Assert.Equal(1, engine.pitch, 1);
        Assert.Equal(0.85f, engine.volume, 2);
        Do("click pause", "click Option", "slide SoundVolume 0.3", "click backBtn", "click Resume");
        Do("press SpeedUpGravitySensor", "wait 3");
        Assert.Equal(0.3f, engine.volume);
        Assert.Equal(2, engine.pitch, 1);
    }

    [Fact]
    public void LoadGameObjectInstantiatesAResourcesPrefab()
    {
        GameObject moto = GameScene.LoadGameObject("Moto/Moto1");
        Assert.NotNull(moto.GetComponent<MotoControl>());
        Assert.NotNull(moto.transform.Find("Headstock/Dashboard/Display"));
        // A missing resource returns null and prints an error naming the path.
        Assert.Null(GameScene.LoadGameObject("Moto/None"));
        Assert.True(Printed("[error] The gameObject Moto/None doesn't exist in the Resource fold, please check the resource."));
    }
}
