using KCC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, J1 to J17, through the example's scenes.</summary>
public class JobTests : HostTest
{
    [Fact]
    public void J1_SplashLoadsTheMainMenuAfterSixSeconds()
    {
        // The six-second switch is bracketed: at 5.9 s the scene is still Splash, and after 0.2 s
        // more, at 6.1 s, it is MainMenu.
        Run("wait 5.9");
        Assert.Equal("Splash", Application.loadedLevelName);
        Run("wait 0.2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Contains("[analytics] Start Splash", Out);
    }

    [Fact]
    public void J2_MainMenuButtons()
    {
        // Time scale is zeroed before loading, so the check below shows that the menu itself puts
        // it back to 1.
        Time.timeScale = 0;
        Run("load MainMenu", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("[ads] banner asked for", Out);
        Run("click MainMenu RemoveAdsButton", "click MainMenu Restore", "click MainMenu MoreGamesButton", "click MainMenu RateUsButton");
        Assert.Contains("[billing] product 0: not bought", Out);
        Assert.Contains("[billing] restore", Out);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        // Only the start of each address is matched, so anything after that part may vary.
        Assert.Contains("[open url] https://play.google.com/store/apps/developer", Out);
        Assert.Contains("[open url] https://play.google.com/store/apps/details", Out);
        Run("click MainMenu PlayButton");
        // LoadingDialog shows at once on the click, while the scene changes only after another 0.1
        // s has passed.
        Assert.True(Shown("LoadingDialog"));
        Assert.Equal(5, Get<AudioSource>("MainMenu").plays);
        Run("wait 0.1");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void J3_CarSelection()
    {
        // A flag of 1 under the first car's key is what this check expects to open Car2 while Car3
        // stays locked.
        PlayerPrefs.SetInt("GamePlayClassic", 1);
        Run("load LevelSelection", "wait 0.1");
        Assert.True(Get<Button>("Car2").interactable);
        Assert.False(Get<Button>("Car3").interactable);
        Run("click LevelSelection SelectLevel 2", "click LevelSelection unlockAllLevels");
        Assert.Equal("Task Selection", Get<Text>("Header").text);
        Assert.False(Shown("CarPanel"));
        // Button 2 stores the name GamePlayMustang but the number 1, so SelectedCarNo is one less
        // than the number given to SelectLevel.
        Assert.Equal("GamePlayMustang", PlayerPrefs.GetString("SelectedCarName"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCarNo"));
        // After the unlock-all purchase is reported not bought, Task1 is hidden, Task2 is open and
        // Task3 is still locked.
        Assert.False(Shown("Task1"));
        Assert.True(Get<Button>("Task2").interactable);
        Assert.False(Get<Button>("Task3").interactable);
        Assert.Contains("[billing] product 1: not bought", Out);
    }

    [Fact]
    public void J4_TaskSelectionLoadsTheGameplayOrTheMenu()
    {
        Play(3, 1);
        // Car 3 stores its level under GamePlayHummer, yet the scene loaded is GamePlayClassic, so
        // the scene name and the car key need not match; 55000 is the same starting cash RuleTests
        // expects for car 3, task 1.
        Assert.Equal("GamePlayClassic", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("GamePlayHummerCurrentLevel"));
        Assert.Equal(55000, PlayerPrefs.GetInt("cash"));
        Run("load LevelSelection", "wait 0.1", "click LevelSelection BackToMenu", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void J5_LevelStartKeepsTheChosenLevelAndPlaysItsStory()
    {
        Play(1, 0, "wait 1");
        // Only the chosen car's level set is left, and it has a single child.
        Assert.Null(GameObject.Find("MustangLevels"));
        Assert.Equal(1, GameObject.Find("ClassicLevels").transform.childCount);
        Assert.True(Shown("StoryText"));
        Assert.False(Shown("MiniMap"));
        // Timeline from the load: story text at 1 s, the preset at 3 s, the story gone and the
        // workshop up at 4.2 s, and the mission line complete at 5.4 s.
        Run("wait 2");
        Assert.True(Shown("StoryPreset"));
        Run("wait 1.2");
        Assert.False(Shown("Story"));
        Assert.True(Shown("Workshop"));
        Assert.Equal("Task 1 done!", GameManager.instance.winText.text);
        string typed = Get<Text>("MissionText").text;
        // The mission line is 25 characters long, so a non-empty proper prefix of it means the
        // typewriter is partway through at 4.2 s.
        Assert.True(typed.Length > 0 && typed.Length < 25 && "Task 1: bring the car in.".StartsWith(typed));
        Run("wait 1.2");
        Assert.Equal("Task 1: bring the car in.", Get<Text>("MissionText").text);
        // Once the line is typed, the driving HUD is up for task 0, but DriveButton is not.
        Assert.True(Shown("RCCCamera") && Shown("RCCCanvas") && Shown("MiniMap") && Shown("Customization") && Shown("PauseButton"));
        Assert.False(Shown("DriveButton"));

        // A second Play in the same fact reloads gameplay; skipping the story on task 3 opens
        // straight on Objective1 and the mission box, without the workshop camera, canvas or
        // customization.
        Play(1, 3, "click GameManager skipStory");
        Assert.False(Shown("Story"));
        Assert.True(Shown("Objective1") && Shown("MissionBox") && Shown("MiniMap"));
        Assert.False(Shown("RCCCamera") || Shown("RCCCanvas") || Shown("Customization"));
    }

    [Fact]
    public void J6_MissionAcceptedStartsTheTimerAndBindsTheCar()
    {
        // The timer starts when the mission dialog is dismissed, not at load: 0.1 s after
        // dismissing, the bar must still read between 79.8 and 80 for task 2.
        Play(2, 2, "wait 3", "click GameManager DeactiveMissionDialog", "wait 0.1");
        Assert.False(Shown("MissionBox"));
        Assert.InRange(Get<Slider>("TimeBar").value, 79.8f, 80f);
        // The single car controller in the scene must be the one that both the camera and the
        // minimap's local player refer to, with its engine sound limits set to the values checked
        // after it.
        var car = Object.FindObjectOfType<RCC_CarControllerV3>();
        Assert.Same(car, Get<RCC_Camera>("RCCCamera").playerCar);
        Assert.Same(car.transform, Get<bl_HudManager>("MiniMap").LocalPlayer);
        Assert.Equal(0.85f, car.maxEngineSoundVolume);
        Assert.Equal(1.75f, car.maxEngineSoundPitch);
        Assert.Equal(0.75f, car.minEngineSoundPitch);
    }

    [Fact]
    public void J7_TimerRunsOutIntoTheLoseFlowOnce()
    {
        // Task 1's bar reads about 40 after 20 s, so it counts down one per second from 60; the
        // lose dialog is absent at that point and present at 60.1 s.
        Play(2, 1, "wait 3", "click GameManager DeactiveMissionDialog", "wait 20");
        Assert.InRange(Get<Slider>("TimeBar").value, 39.5f, 40.5f);
        Assert.False(Shown("LoseDialog"));
        Run("wait 40.1");
        Assert.True(Shown("LoseDialog"));
        Run("wait 1");
        // One second after the dialog shows, the fader has gone fully out to alpha 0.
        Assert.Equal(0, Get<CanvasGroup>("Fader").alpha);
    }

    [Fact]
    public void J8_ObjectivesPlayTheirCutScenesThenWin()
    {
        // Entering Objective1 plays its cut scene, with the minimap, the car camera and the canvas
        // hidden while it runs.
        Play(2, 2, "wait 3", "enter Objective1 PlayerCar", "wait 0.1");
        Assert.True(Shown("CutSceneObjective1"));
        Assert.False(Shown("MiniMap") || Shown("RCCCamera") || Shown("RCCCanvas"));
        // About 1.6 s after entry, the cut scene and Objective1 are gone and Objective2 is on the
        // map.
        Run("wait 1.5");
        Assert.False(Shown("Objective1") || Shown("CutSceneObjective1"));
        Assert.True(Shown("Objective2") && Shown("MiniMap"));
        // The win dialog comes about two seconds after Objective2: absent at 1.9 s, shown at 2.1
        // s.
        Run("enter Objective2 PlayerCar", "wait 1.9");
        Assert.False(Shown("WinDialog"));
        Run("wait 0.2");
        Assert.True(Shown("WinDialog"));
    }

    [Fact]
    public void J9_DamageToZeroLosesOnce()
    {
        // Health starts at 100: 30 damage leaves 70, and 80 more would give -10, which the
        // slider's setter clamps to 0.
        Play(2, 1, "wait 3", "click GameManager ReducePlayerHealth 30");
        Assert.Equal(70, Get<Slider>("HealthBar").value);
        Run("click GameManager ReducePlayerHealth 80");
        Assert.Equal(0, Get<Slider>("HealthBar").value);
        // At zero health the controls and the pause button go at once, and the lose dialog follows
        // after the same two-second gap as a win.
        Assert.False(Shown("Controls") || Shown("PauseButton"));
        Run("wait 1.9");
        Assert.False(Shown("LoseDialog"));
        Run("wait 0.2");
        Assert.True(Shown("LoseDialog"));
        // Losing asks for an interstitial at place 4; a win asks at place 3.
        Assert.Contains("[ads] interstitial asked for, place 4", Out);
    }

    [Fact]
    public void J10_WinDialogPaysUnlocksAndFreezes()
    {
        PlayerPrefs.SetInt("cash", 100);
        PlayerPrefs.SetInt("GamePlayClassicUnlockedLevels", 3);
        // With 100 cash and 3 unlocked levels, task 3 is won; the fader is checked at 1 one second
        // after Objective2, and at 0 after 2.5 s more.
        Play(1, 3, "wait 3", "enter Objective1 PlayerCar", "wait 1.6", "enter Objective2 PlayerCar", "wait 1");
        Assert.Equal(1, Get<CanvasGroup>("Fader").alpha, 2);
        Run("wait 2.5");
        Assert.Equal(0, Get<CanvasGroup>("Fader").alpha);
        Assert.Equal("winSound", GameManager.instance.myAudio.lastPlayed.name);
        Assert.Equal("win4", Get<AudioSource>("WinDialog").lastPlayed.name);
        // The reward is 4000: the 100 seeded above plus 4000 gives 4100, and winning task 3 with 3
        // levels unlocked raises the count to 4.
        Assert.Equal("4100", Get<Text>("CashBox").text);
        Assert.True(GameObject.Find("CashBox").transform.localScale.x > 1);
        Assert.Equal(4100, PlayerPrefs.GetInt("cash"));
        Assert.Equal(4, PlayerPrefs.GetInt("GamePlayClassicUnlockedLevels"));
        // 2.1 s later the interstitial at place 3 has been asked for, the game audio is muted and
        // time is frozen at scale 0.
        Run("wait 2.1");
        Assert.Contains("[ads] interstitial asked for, place 3", Out);
        Assert.True(GameManager.instance.myAudio.mute);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void J11_PauseResumeAndSceneButtons()
    {
        // Pausing sets time scale to 0 and mutes every audio source in the scene; resuming undoes
        // both.
        Play(2, 1, "wait 3", "click UIManager Pause");
        Assert.True(Shown("PauseDialog"));
        Assert.Equal(0, Time.timeScale);
        Assert.All(Object.FindObjectsOfType<AudioSource>(), a => Assert.True(a.mute));
        Run("click UIManager Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.All(Object.FindObjectsOfType<AudioSource>(), a => Assert.False(a.mute));
        // From task 1, NextLevel shows Level3: level objects are numbered from 1 while task
        // indexes start at 0, so task 2 is Level3. Restart then reloads that same level, not task
        // 1.
        Run("click UIManager NextLevel", "wait 0.1");
        Assert.True(Shown("Level3"));
        Run("click UIManager Restart", "wait 0.1");
        Assert.True(Shown("Level3"));
        Run("click UIManager Menu", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void J12_SpriteButtonsAnswerAfterTheirObjective()
    {
        Play(1, 1, "wait 3");
        Assert.False(Shown("Paint"));
        // Touching the Classic sprite before its objective is reached makes the host throw
        // ArgumentException.
        Assert.Throws<System.ArgumentException>(() => Run("touch Classic"));
        // After Objective1, touching Mustang only shows NotEnoughCash and leaves Objective2 up;
        // touching Classic clears Objective2 and ends the level.
        Run("enter Objective1 PlayerCar", "wait 1.6", "touch Mustang");
        Assert.True(Shown("NotEnoughCash"));
        Assert.True(Shown("Objective2"));
        Run("touch Classic");
        Assert.False(Shown("Objective2"));
        Assert.True(GameManager.instance.gameOver);
    }

    [Fact]
    public void J13_WorkshopTakesTheCarApartAndBuildsItAgain()
    {
        // ChageCamera switches to CameraNear. At 0.3 s into disassembly, Body1 has been swapped
        // for Body2 with Loading shown, and by 1.1 s the step is over and DisassembleEngine is
        // offered.
        Play(1, 0, "click GameManager skipStory", "click Workshop ChageCamera", "click Workshop disassembleBodyEvent", "wait 0.3");
        Assert.True(Shown("CameraNear"));
        Assert.True(Shown("Loading"));
        Assert.False(Shown("Body1"));
        Assert.True(Shown("Body2"));
        Run("wait 0.8");
        Assert.False(Shown("Body2") || Shown("Loading") || Shown("DisassembleBody"));
        Assert.True(Shown("DisassembleEngine"));
        // The success message is shown after the step and is cleared to empty 2 s later.
        Assert.Contains("dissemble all old body parts", Get<Text>("SuccessText").text);
        Run("wait 2");
        Assert.Equal("", Get<Text>("SuccessText").text);
        // Each remaining step is given 1.1 s, and only the last one, assembleSuspensionBody, sets
        // gameOver.
        foreach (string step in new[] { "disassembleEngineEvent", "disassembleSuspensionEvent", "assembleSuspensionEvent", "assembleSuspensionEngine" })
            Run("click Workshop " + step, "wait 1.1");
        Assert.True(Shown("AssembleBody"));
        Assert.False(GameManager.instance.gameOver);
        Run("click Workshop assembleSuspensionBody", "wait 1.1");
        Assert.True(GameManager.instance.gameOver);
    }

    [Fact]
    public void J14_TypewriterTypesTheStoryOrItsPresetText()
    {
        Play(1, 0, "wait 0.5");
        string typed = Get<Text>("TypedText").text;
        // The story line has 23 characters; at 0.5 s a non-empty proper prefix shows it is still
        // being typed.
        Assert.True(typed.Length > 0 && typed.Length < 23 && "The old car needs work.".StartsWith(typed));
        Run("wait 1");
        Assert.Equal("The old car needs work.", Get<Text>("TypedText").text);
        // The audio source played 23 times, as many times as the line has characters.
        Assert.Equal(23, Get<AudioSource>("TypedText").plays);
        Run("wait 1.8");
        // After 1.8 s more, the text is the preset line instead of the story.
        Assert.Equal("Welcome to the workshop.", Get<Text>("TypedText").text);
    }

    [Fact]
    public void J15_TweenEffectsMoveTurnAndScale()
    {
        // At 5.3 s the arriving car is still at z 0 and silent. By 6.0 s it is between 1 and 4 and
        // its sound has played once. By 6.7 s it rests at z 5, turned 90 degrees and scaled to 2.
        Play(1, 2, "wait 5.3");
        Transform car = GameObject.Find("ArrivingCar").transform;
        Assert.Equal(0, car.localPosition.z);
        Assert.Equal(0, Get<AudioSource>("ArrivingCar").plays);
        Run("wait 0.7");
        Assert.InRange(car.localPosition.z, 1, 4);
        Assert.Equal(1, Get<AudioSource>("ArrivingCar").plays);
        Run("wait 0.7");
        Assert.Equal(5, car.localPosition.z, 3);
        Assert.Equal(90, car.localEulerAngles.y, 3);
        Assert.Equal(2, car.localScale.x, 3);
    }

    [Fact]
    public void J16_RagdollLeavesAParticleThenGoes()
    {
        // The particle is spawned between 1.8 s and 2.0 s, at (3, 0, 1).
        Play(1, 2, "wait 1.8");
        Assert.Null(GameObject.Find("SoulParticle(Clone)"));
        Run("wait 0.2");
        // Positions are compared as strings, which Vector3.ToString rounds to two decimals, so
        // small float errors do not fail the check.
        Assert.Equal(new Vector3(3, 0, 1).ToString(), GameObject.Find("SoulParticle(Clone)").transform.position.ToString());
        Assert.True(Shown("Ragdoll"));
        // The ragdoll is removed within 2 s after the particle appears.
        Run("wait 2");
        Assert.False(Shown("Ragdoll"));
    }

    [Fact]
    public void J17_TweenSamplesMoveTurnAndLink()
    {
        // The sample scene's moving cube reaches x near 2 at 1.1 s and is back near 0 at 2.1 s,
        // while the rotating cube is near 90 degrees at 1.4 s.
        Run("load TweenSamples", "wait 1.1");
        Assert.InRange(GameObject.Find("MovingCube").transform.localPosition.x, 1.9f, 2);
        Run("wait 0.3");
        Assert.InRange(GameObject.Find("RotatingCube").transform.localEulerAngles.x, 85, 95);
        Run("wait 0.7");
        Assert.InRange(GameObject.Find("MovingCube").transform.localPosition.x, 0, 0.1f);
        // The argument is the text of the sample's button to press, and the check below expects
        // that press to open the same address.
        Run("gui http://itween.pixelplacement.com");
        Assert.Contains("[label] iTween works with C#", Out);
        Assert.Contains("[open url] http://itween.pixelplacement.com", Out);
    }
}
