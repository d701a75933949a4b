// The example's scenes, in build order: the objects and Inspector values that the game's scripts
// read, as the engine's scene files would hold them. Art and sound are blank placeholders.
using KCC;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Names of the four level-set objects, indexed by car number; BuildGamePlay uses index 0 to 3.
    /// </summary>
    public static readonly string[] CarSets = { "ClassicLevels", "MustangLevels", "HummerLevels", "RollsRoyceLevels" };

    /// <summary>
    /// The order of these calls fixes the build indices: Splash 0, MainMenu 1, LevelSelection 2,
    /// GamePlayClassic 3 and TweenSamples 4, so Host's LoadScene(0) starts at Splash.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Splash", () => Add<StartNextScene>("Splash"));
        Engine.AddScene("MainMenu", BuildMainMenu);
        Engine.AddScene("LevelSelection", BuildLevelSelection);
        Engine.AddScene("GamePlayClassic", BuildGamePlay);
        Engine.AddScene("TweenSamples", () =>
        {
            Add<MoveSample>("MovingCube");
            Add<RotateSample>("RotatingCube");
            Add<SampleInfo>("Info");
        });
    }

    /// <summary>
    /// The parent is set before SetActive, so an object made inactive under a parent is already
    /// placed in the tree; a null parent makes it a root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The builders run inside Engine.LoadPendingScene while building is true, so Awake waits until
    /// the whole scene exists and sees every field set after AddComponent.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    /// <summary>An inactive loading dialog with its filler; the filler is returned.</summary>
    static Image LoadingFiller(GameObject parent = null)
    {
        // The dialog is inactive and holds the filler; callers reach the dialog through
        // filler.transform.parent.
        Image filler = Add<Image>("LoadingFiller", Make("LoadingDialog", parent, false));
        filler.fillAmount = 0;
        return filler;
    }

    static void BuildMainMenu()
    {
        var menu = Add<MainMenu>("MainMenu");
        menu.gameObject.AddComponent<AudioSource>();
        menu.LoadingFiller = LoadingFiller();
        menu.LoadingDailog = menu.LoadingFiller.transform.parent;
    }

    static void BuildLevelSelection()
    {
        var selection = Add<LevelSelection>("LevelSelection");
        selection.gameObject.AddComponent<AudioSource>();
        selection.headerTxt = Add<Text>("Header");
        selection.headerTxt.text = "Car Selection";
        // The car panel starts shown and the task panel hidden.
        GameObject cars = Make("CarPanel"), tasks = Make("TaskPanel", null, false);
        selection.levelBtns = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            Button car = Add<Button>("Car" + (i + 1), cars);
            // Only Car1 can be pressed at first; Car2 to Car4 start not interactable.
            car.interactable = i == 0;
            selection.levelBtns[i] = car.gameObject;
        }
        selection.tycoonStages = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            Button task = Add<Button>("Task" + (i + 1), tasks);
            // All six task buttons start not interactable.
            task.interactable = false;
            selection.tycoonStages[i] = task.gameObject;
        }
        selection.LoadingFiller = LoadingFiller();
        selection.LoadingDailog = selection.LoadingFiller.transform.parent;
    }

    /// <summary>
    /// A slider that starts full, its value equal to its maximum.
    /// </summary>
    static Slider Bar(string name, GameObject parent, float max)
    {
        Slider bar = Add<Slider>(name, parent);
        bar.maxValue = max;
        bar.value = max;
        return bar;
    }

    static void BuildGamePlay()
    {
        // GameManager, Timer and the game's AudioSource sit on one object.
        var gm = Add<GameManager>("GameManager");
        Timer timer = gm.gameObject.AddComponent<Timer>();
        AudioSource gameAudio = gm.gameObject.AddComponent<AudioSource>();
        GameObject hud = Make("HUD");
        gm.driveBtn = Make("DriveButton", hud);
        // The pause button and the mission box start hidden.
        gm.pauseButton = Make("PauseButton", hud, false);
        gm.missionInstructionBox = Make("MissionBox", hud, false);
        gm.missionInstructionBox.AddComponent<AudioSource>();
        gm.missionText = Add<Text>("MissionText", gm.missionInstructionBox);
        gm.missionText.gameObject.AddComponent<AudioSource>();
        // The camera object is a root and starts inactive, outside the HUD.
        gm.rccCamera = Add<RCC_Camera>("RCCCamera", null, false).gameObject;
        gm.rccCanvas = Make("RCCCanvas", hud);
        gm.controls = Add<CanvasGroup>("Controls", hud).gameObject;
        gm.miniMap = Add<bl_HudManager>("MiniMap", hud).gameObject;
        gm.recordBar = Make("RecordBar", hud);
        gm.customization = Make("Customization", hud);
        // Health starts at 100, matching the health bar's maximum of 100.
        gm.playerHealth = 100;
        gm.HealthSlider = Bar("HealthBar", hud, 100);
        // The time bar runs from 0 to 1, a fraction rather than seconds.
        timer.timeSlider = Bar("TimeBar", hud, 1);

        var ui = Add<UIManager>("UIManager");
        AudioSource uiAudio = ui.gameObject.AddComponent<AudioSource>();
        ui.cashBox = Add<Text>("CashBox", hud).gameObject;
        ui.totalLevels = 5;
        ui.Controls = new[] { gm.controls, gm.pauseButton };
        ui.PauseDialouge = Make("PauseDialog", hud, false);
        ui.LoadingFiller = LoadingFiller(hud);
        ui.LoadingDialouge = ui.LoadingFiller.transform.parent.gameObject;
        ui.WinDialouge = Make("WinDialog", hud, false);
        ui.WinDialouge.AddComponent<AudioSource>();
        gm.winText = Add<Text>("WinText", ui.WinDialouge);
        ui.Next = Make("Next", ui.WinDialouge);
        ui.LoseDialouge = Make("LoseDialog", hud, false);
        ui.winAud = new AudioClip("winSound");
        ui.loseAud = new AudioClip("loseSound");
        // The game's and the UI manager's AudioSources.
        ui.stopAudios = new[] { gameAudio, uiAudio };
        // Fader is added before its CanvasGroup, which works because Awake, where Fader looks the
        // CanvasGroup up, runs only after the scene is built; alpha 0 starts the screen clear.
        Add<Fader>("Fader", hud).gameObject.AddComponent<CanvasGroup>().alpha = 0;

        gm.AllLevelObj = new LevelsHandler[4];
        // Four cars with six levels each make 24 level objects, all inactive.
        for (int car = 0; car < 4; car++)
        {
            gm.AllLevelObj[car] = Add<LevelsHandler>(CarSets[car]);
            gm.AllLevelObj[car].levels = new GameObject[6];
            for (int task = 0; task < 6; task++)
                gm.AllLevelObj[car].levels[task] = Level(gm.AllLevelObj[car].gameObject, car, task);
        }
    }

    /// <summary>
    /// A level: story holder as child 0, a player car, and two objectives, the first with a cut
    /// scene. The Classic's first three tasks differ: the workshop with a typed story and no car,
    /// the sprite buttons, and a story with a ragdoll and a tween effect.
    /// </summary>
    static GameObject Level(GameObject set, int car, int task)
    {
        GameObject level = Make("Level" + (task + 1), set, false);
        var stats = level.AddComponent<LevelStats>();
        // Time grows by 20 per task: Level1 gets 40, Level6 gets 140.
        stats.time = 40 + 20 * task;
        // For example, car 1, task 2 gives 1000 * 3 + 500 * 1 = 3500.
        stats.levelCompleteCash = 1000 * (task + 1) + 500 * car;
        stats.missionText = "Task " + (task + 1) + ": bring the car in.";
        stats.storyText = "The old car needs work.";
        stats.winDialogText = "Task " + (task + 1) + " done!";
        stats.instructionVO = new AudioClip("mission" + (task + 1));
        stats.winVO = new AudioClip("win" + (task + 1));
        // The story holder is the level's first child object, the one the summary calls child 0.
        GameObject story = Make("Story", level, false);
        Make("SkipButton", story);
        if (car == 0 && task == 0)
        {
            // The first typer's preset text is left empty.
            stats.animScene = new[] { Typer(story, "StoryText", ""), Typer(story, "StoryPreset", "Welcome to the workshop.") };
            // One time entry per story scene, two seconds each.
            stats.scenesTime = new[] { 2f, 2f };
            stats.objectives = new[] { Workshop(level) };
            // This early return leaves the workshop level without a player car.
            return level;
        }
        // Only the Classic's third task (index 2) has the crash story.
        bool crash = car == 0 && task == 2;
        stats.animScene = crash ? CrashStory(story) : new[] { Make("Intro", story, false) };
        // Times match the scenes: 5 s for the crash and 3 s for the arrival.
        stats.scenesTime = crash ? new[] { 5f, 3f } : new[] { 2f };
        // Only Objective1 gets a cut scene; a time of 0 gives Objective2 none.
        stats.objectives = new[] { Objective(level, "Objective1", 1.5f), Objective(level, "Objective2", 0) };
        GameObject player = Add<RCC_CarControllerV3>("PlayerCar", level).gameObject;
        player.tag = "Player";
        player.AddComponent<BoxCollider>();
        // The Classic's second task (index 1) gets the sprite buttons.
        if (car == 0 && task == 1)
        {
            stats.objectives[0].GetComponent<ObjectiveHandler>().enableSpriteButtons = true;
            GameObject noCash = Make("NotEnoughCash", level, false);
            foreach (var (name, tag) in new[] { ("Paint", "0"), ("Classic", "1"), ("Mustang", "2") })
            {
                var button = Add<SpriteButtonEventHandler>(name, level);
                // The tags "0", "1" and "2" tell the three buttons apart.
                button.gameObject.tag = tag;
                button.message = "updateObjective";
                // The three buttons share one NotEnoughCash dialog.
                button.notEnoughCashDialog = noCash;
                // The colliders start disabled, so Host's touch command refuses these buttons
                // until a script enables them.
                button.gameObject.AddComponent<BoxCollider>().enabled = false;
            }
        }
        return level;
    }

    /// <summary>A crash scene with a ragdoll, then a car arriving by three tween effects.</summary>
    static GameObject[] CrashStory(GameObject story)
    {
        GameObject crash = Make("Crash", story, false);
        var ragdoll = Add<RagdolOnCollision>("Ragdoll", crash);
        ragdoll.transform.localPosition = new Vector3(3, 0, 1);
        // The particle object sits under an inactive root, so Find and the frame loop skip it
        // while the ragdoll still holds it.
        ragdoll.souldParticle = Make("SoulParticle", Make("Prefabs", null, false));
        GameObject arrival = Make("Arrival", story, false);
        var effect = Add<ItweeEffectGenerator>("ArrivingCar", arrival);
        effect.gameObject.AddComponent<AudioSource>();
        effect.effectType1 = iTweenEffect.MoveTo;
        effect.effectType2 = iTweenEffect.RotateTo;
        effect.effectType3 = iTweenEffect.ScaleTo;
        effect.movePosition = new Vector3(0, 0, 5);
        effect.angle = "y";
        // Applied about the axis named by angle, here "y".
        effect.angleRotaion = 90;
        effect.scaleVector = new Vector3(2, 2, 2);
        effect.time = 1;
        effect.delay = 0.5f;
        effect.isLocal = true;
        return new[] { crash, arrival };
    }

    static GameObject Objective(GameObject level, string name, float cutSceneTime)
    {
        var objective = Add<ObjectiveHandler>(name, level, false);
        // A trigger collider, so Host's enter command can deliver OnTriggerEnter to the objective.
        objective.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // With no cut scene, animScene and scenesTime stay the empty arrays that AddComponent
        // gives public array fields.
        if (cutSceneTime > 0)
        {
            // The cut scene is made under the level, not under the objective, and starts inactive.
            objective.animScene = new[] { Make("CutScene" + name, level, false) };
            objective.scenesTime = new[] { cutSceneTime };
        }
        return objective.gameObject;
    }

    static GameObject Typer(GameObject story, string name, string preset)
    {
        var typer = Add<AutoTyper>(name, story, false);
        typer.text = preset;
        typer.textBox = Add<Text>("TypedText", typer.gameObject);
        // The AudioSource sits on the same object as the typed Text.
        typer.textBox.gameObject.AddComponent<AudioSource>();
        return typer.gameObject;
    }

    static GameObject Workshop(GameObject level)
    {
        GameObject shop = Make("Workshop", level, false);
        var handler = shop.AddComponent<VehicleMaintenanceHandler>();
        var core = shop.AddComponent<CarConstructorCore>();
        handler.carCoreScript = core;
        // The workshop car holds three part groups (suspension, engine, body), two parts each.
        core.Car = Make("WorkshopCar", shop);
        core.suspensionParts = Parts(core.Car, "Suspension");
        core.engineParts = Parts(core.Car, "Engine");
        core.bodyParts = Parts(core.Car, "Body");
        // CameraFar starts active and CameraNear inactive.
        core.cameras = new[] { Make("CameraFar", shop), Make("CameraNear", shop, false) };
        // Of the six step objects, only DisassembleBody starts active.
        handler.dissembleBody = Make("DisassembleBody", shop);
        handler.dissembleEngine = Make("DisassembleEngine", shop, false);
        handler.dissembleSuspension = Make("DisassembleSuspension", shop, false);
        handler.assembleSuspension = Make("AssembleSuspension", shop, false);
        handler.assembleEngine = Make("AssembleEngine", shop, false);
        handler.assembleBody = Make("AssembleBody", shop, false);
        handler.zoomBtn = Make("Zoom", shop);
        handler.loadingObj = Make("Loading", shop, false);
        Add<Text>("LoadingText", handler.loadingObj).text = "Working...";
        // The Image is disabled, so show prints "image-off" for the dialog until a script enables
        // it.
        Image dialog = Add<Image>("successDialog", shop);
        dialog.enabled = false;
        Add<Text>("SuccessText", dialog.gameObject);
        return shop;
    }

    static GameObject[] Parts(GameObject car, string group)
    {
        GameObject holder = Make(group, car);
        // The parts are named after their group, such as Engine1 and Engine2, and sit under a
        // holder of that group's name.
        return new[] { Make(group + "1", holder), Make(group + "2", holder) };
    }
}
