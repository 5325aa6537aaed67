/*
 * Checks the rules behind the numbers: ranking order and size, speed limits and braking, record
 * and default-name handling, overtake score steps and car-type choice. The tests build on the same
 * Session helpers and typed commands as the other tests, and one steps frames directly through
 * Host.Frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Session
{
    [Fact]
    public void RankingKeepsBestFirstCutAtMaxRankSizeAndLasts()
    {
        // Six scores reloaded through a restart keep only the five best in descending order; 10,
        // the lowest, is dropped.
        foreach (int score in new[] { 50, 10, 70, 30, 90, 20 })
        {
            LocalDB.addScore("P" + score, score);
        }
        StartProgram();
        Assert.Equal(new[] { 90, 70, 50, 30, 20 }, LocalDB.rankList.Select(rank => rank.score));
        Assert.Equal("P90", LocalDB.rankList[0].name);
    }

    [Fact]
    public void SpeedClimbsToMinimumThenHoldsAndBrakingUsesTheDrag()
    {
        Race();
        Do("wait 0.5");
        Assert.InRange(Bike.MotoMoveSpeed, 10, 40);
        Do("wait 3");
        Assert.Equal(60, Bike.MotoMoveSpeed);
        // Braking right after release brings 120 down to about 90 in half a second, faster than
        // the 100 to 110 of simply letting go, and speed still settles at 60.
        Do("press SpeedUpGravitySensor", "wait 3", "release SpeedUpGravitySensor", "press SpeedDownGravitySensor", "wait 0.5");
        Assert.InRange(Bike.MotoMoveSpeed, 88, 91);
        Do("wait 1");
        Assert.Equal(60, Bike.MotoMoveSpeed);
    }

    [Fact]
    public void NoRecordMarkWhenTheScoreDoesNotBeatTheBest()
    {
        LocalDB.addScore("Best", 100000);
        GameOver();
        Assert.Equal("100000", Label("GameDlg/DlgOver/panel/highScore/HighScore"));
        Assert.Null(Active("GameDlg/DlgOver/panel/highScore/Record"));
    }

    [Fact]
    public void UntouchedNameSubmitsTheDefaultPlayerName()
    {
        GameOver();
        Do("click Submit");
        Assert.Equal("Player", LocalDB.rankList[0].name);
    }

    [Fact]
    public void OvertakeScoreShowsTenThenAddsTenWhileShown()
    {
        Race();
        Do("press SpeedUpGravitySensor");
        List<string> shown = new List<string>();
        // Each frame records the label only when it is shown and differs from the last recorded
        // text, so the list holds the sequence of distinct values.
        for (int frame = 0; frame < 900; frame++)
        {
            Host.Frame();
            string text = Label("GameUI/rightAddScore");
            if (text != null && (shown.Count == 0 || shown[shown.Count - 1] != text))
            {
                shown.Add(text);
            }
        }
        Assert.Equal("+10", shown[0]);
        Assert.Contains("+10,+20", string.Join(",", shown));
    }

    [Fact]
    public void CarTypesArePickedByCumulativeProbability()
    {
        Do("click play", "click start");
        // With every probability at 0 no car spawns; giving only type 2 a probability makes it the
        // one type chosen.
        Global.Instance.npcCars.ForEach(car => car.appearProbablity = 0);
        Do("wait 6");
        Assert.Empty(NpcCarManager.Instance.activeNpcCars);
        Global.Instance.npcCars[2].appearProbablity = 1;
        Do("wait 3");
        Assert.NotEmpty(NpcCarManager.Instance.activeNpcCars);
        Assert.All(NpcCarManager.Instance.activeNpcCars, car => Assert.Equal(2, car.npcCarType));
    }
}
