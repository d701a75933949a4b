/*
 * Checks the rules beneath the jobs through the same host commands. These cover starting cash per
 * car and task, which HUD parts each level shows, how a win unlocks tasks and cars, that the first
 * of a win or loss is the one kept, and that RemoveAds stops every ad request. Win is a reusable
 * command tail that clears both objectives and waits until the win dialog and its unlocks are in
 * place.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the jobs rest on, related cases grouped.</summary>
public class RuleTests : HostTest
{
    /// <summary>
    /// The tail allows 3 s to reach play and 1.6 s for the first cut scene, then 3.1 s after
    /// Objective2, past the roughly two-second delay before the win dialog.
    /// </summary>
    static readonly string[] Win = { "wait 3", "enter Objective1 PlayerCar", "wait 1.6", "enter Objective2 PlayerCar", "wait 3.1" };

    [Fact]
    public void StartingCashDependsOnTaskAndCar()
    {
        // Rows are cars 1 to 4 and columns are tasks 0 to 2. A cell holding the 777 seed marks a
        // choice that leaves cash alone. Car 1, task 0 resets cash to 0, and task 1 of cars 2 to 4
        // sets 25000, 55000 and 100000.
        int[,] expected = { { 0, 777, 777 }, { 777, 25000, 777 }, { 777, 55000, 777 }, { 777, 100000, 777 } };
        Run("load LevelSelection", "wait 0.1");
        for (int car = 1; car <= 4; car++)
            for (int task = 0; task < 3; task++)
            {
                // Cash is reseeded before every choice, so each cell reflects that choice alone.
                PlayerPrefs.SetInt("cash", 777);
                Run("click LevelSelection SelectLevel " + car, "click LevelSelection LevelHandler " + task);
                Assert.Equal(expected[car - 1, task], PlayerPrefs.GetInt("cash"));
            }
    }

    [Fact]
    public void LevelNumberSetsTheHud()
    {
        // Task 4 shows neither the minimap, the record bar nor customization, and its controls are
        // see-through, with or without the story; task 5 shows controls and minimap until the
        // mission dialog is dismissed.
        Play(2, 4, "wait 3");
        Assert.False(Shown("MiniMap") || Shown("RecordBar") || Shown("Customization"));
        Assert.Equal(0, Get<CanvasGroup>("Controls").alpha);
        Play(2, 4, "click GameManager skipStory", "wait 3");
        Assert.False(Shown("MiniMap") || Shown("RecordBar"));
        Play(2, 5, "wait 3");
        Assert.True(Shown("Controls") && Shown("MiniMap") && Shown("DriveButton") && Shown("Customization"));
        Run("click GameManager DeactiveMissionDialog");
        Assert.False(Shown("Controls") || Shown("MiniMap"));
        Play(1, 0, "wait 5", "click GameManager DeactiveMissionDialog");
        Assert.False(Shown("MiniMap"));
    }

    [Fact]
    public void WinUnlocksOnlyFromTheHighestTaskAndTheLastTaskOpensTheNextCar()
    {
        // With 4 tasks unlocked, winning task 2 leaves the count at 4. Only winning the last task,
        // 5, hides Next and sets the flag under the car's own key: Mustang for car 2 and Classic
        // for car 1.
        PlayerPrefs.SetInt("GamePlayMustangUnlockedLevels", 4);
        Play(2, 2, Win);
        Assert.Equal(4, PlayerPrefs.GetInt("GamePlayMustangUnlockedLevels"));
        Assert.True(Shown("Next"));
        Play(2, 5, Win);
        Assert.False(Shown("Next"));
        Assert.Equal(1, PlayerPrefs.GetInt("GamePlayMustang"));
        Assert.Equal(0, PlayerPrefs.GetInt("GamePlayClassic"));
        Play(1, 5, Win);
        Assert.Equal(1, PlayerPrefs.GetInt("GamePlayClassic"));
    }

    [Fact]
    public void OnlyTheFirstResultCounts()
    {
        // Damage to zero right after Objective2 cannot replace the win already under way.
        Play(2, 1, "wait 3", "enter Objective1 PlayerCar", "wait 1.6", "enter Objective2 PlayerCar", "click GameManager ReducePlayerHealth 100", "wait 2.1");
        Assert.True(Shown("WinDialog"));
        Assert.False(Shown("LoseDialog"));
    }

    [Fact]
    public void AdsAreAskedOnlyWithoutRemoveAds()
    {
        // With RemoveAds set, no line starting with [ads] is printed anywhere through the menu,
        // the level and the loss.
        PlayerPrefs.SetInt("RemoveAds", 1);
        Run("load MainMenu", "wait 0.1");
        Play(2, 1, "wait 3", "click GameManager ReducePlayerHealth 100", "wait 2.1");
        Assert.True(Shown("LoseDialog"));
        Assert.DoesNotContain("[ads]", Out);
    }
}
