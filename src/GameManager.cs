/*
 * Sets up and runs one gameplay level for the chosen car. Start keeps only that car's level set,
 * and SetLevelData keeps only the current level. LevelAnims then plays the story scenes before
 * revealing the first objective, camera, controls and mission text, unless skipStory does that
 * setup first. DeactiveMissionDialog, the mission box's close handler, starts the Timer and links
 * the camera and minimap to the player car. Other scripts report progress through the static
 * instance: UpdateObjective advances objectives until a win, and ReducePlayerHealth ends the game
 * on death, both handing off to UIManager.GameOverUI.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;


public class GameManager : MonoBehaviour
{
    public GameObject driveBtn;
    public LevelsHandler[] AllLevelObj;
    /// <summary>
    /// Set in Awake so Timer, UIManager and gameplay objects can reach the scene's manager; if
    /// several GameManagers wake, the last one wins.
    /// </summary>
    public static GameManager instance;
    public int levelstartFrom;
    public GameObject Levels;
    public GameObject activeLevel;
    /// <summary>
    /// Holds the selected car's level roots after Start. SetLevelData then replaces it with the
    /// current level's objective list, which UpdateObjective walks by objectiveCount.
    /// </summary>
    public GameObject[] levelObj;
    public GameObject activeObjective;
    public GameObject activePlayer;
    public GameObject blast;
    public GameObject pauseButton;
    public GameObject missionInstructionBox;
    public Text winText;
    public GameObject rccCamera;
    public GameObject rccCanvas;
    public GameObject controls;
    public GameObject miniMap;
    public GameObject recordBar;
    public GameObject customization;
    public Text missionText;
    public LevelStats levelStats;
    public Slider HealthSlider;
    public bool gameOver;
    public int levelNo;
    /// <summary>
    /// Index into levelObj of the objective in progress; it starts at 0 and only UpdateObjective
    /// increases it.
    /// </summary>
    public int objectiveCount;
    /// <summary>
    /// Starting health from the Inspector; Start uses it as the slider maximum before any damage is
    /// taken.
    /// </summary>
    public float playerHealth;
    public float targetTime;
    public Transform spawnPoints;
    /// <summary>
    /// Set by skipStory so LevelAnims stops showing scenes and skips its own reveal step.
    /// </summary>
    private bool storySkipped;
    public Timer timerRef;
    public AudioSource myAudio;
    /// <summary>
    /// True until health first reaches zero, so the death path runs once.
    /// </summary>
    private bool deadOnce = true;

    void Awake()
    {
        // Assigned in Awake rather than Start so other components' Start methods can already use
        // instance.
        instance = this;
    }

    void Start()
    {
        myAudio = GetComponent<AudioSource>();
        timerRef = GetComponent<Timer>();
        HealthSlider.maxValue = playerHealth;
       // Cars are numbered 0 to 3 by SelectedCarNo, which is the button number minus one in
       // LevelSelection. The chosen car's level set is kept and every other car's level parent is
       // destroyed, so AllLevelObj needs at least four entries.
       for(int i =0;i<4;i++)
        {
            if(i == PlayerPrefs.GetInt("SelectedCarNo"))
            {
                levelObj = AllLevelObj[i].levels;
            }
            else
            {
                Destroy(AllLevelObj[i].levels[0].transform.parent.gameObject);
            }
        }
        // Levels is the parent of the chosen car's level roots; SetLevelData picks its children by
        // index.
        Levels = levelObj[0].transform.parent.gameObject;
        SetLevelData();
    }

    public void SetLevelData()
    {      
        // The car's current level is stored under its name plus CurrentLevel; a missing key gives
        // 0, the first level.
        levelNo = PlayerPrefs.GetInt(PlayerPrefs.GetString("SelectedCarName") + "CurrentLevel"); 

        // Levels must have at least six children. Destroy only takes effect after the current
        // update, so child indices stay stable through this loop and GetChild(levelNo) below still
        // finds the kept level. With levelNo 2, children 0, 1, 3, 4 and 5 are destroyed and child
        // 2 is activated.
        for (int i = 0; i < 6; i++)
        {
            if (i == levelNo)
            {
                activeLevel = Levels.transform.GetChild(i).gameObject;
            }
            else
            {
                Destroy(Levels.transform.GetChild(i).gameObject);
            }
        }
        activeLevel = Levels.transform.GetChild(levelNo).gameObject;
        activeLevel.SetActive(true);

        // The level's LevelStats supplies timing, texts, audio and objectives for the rest of the
        // session.
        levelStats = activeLevel.GetComponent<LevelStats>();
        levelObj = levelStats.objectives;
       
        // The driving UI stays hidden while the story plays; the reveal step turns it back on
        // except on level 3.
        rccCanvas.SetActive(false);
        StartCoroutine(LevelAnims());
    }

    /// <summary>
    /// Skip button handler. Repeats the setup that LevelAnims does when the story runs to the end;
    /// the storySkipped flag makes that coroutine skip its own copy, so it runs once.
    /// </summary>
    public void skipStory()
    {
        storySkipped = true;

        // Child 0 of the level holds the story scenes; hiding it cuts the story off mid-scene.
        activeLevel.transform.GetChild(0).gameObject.SetActive(false);

        activeObjective = levelObj[objectiveCount];
        activeObjective.SetActive(true);

        winText.text = levelStats.winDialogText;
        rccCamera.SetActive(true);
        // Level 3 runs without the driving camera and its canvas.
        if (levelNo == 3)
        {
            rccCamera.SetActive(false);
            rccCanvas.SetActive(false);
        }
        else
        {
            rccCanvas.SetActive(true);
        }
        miniMap.SetActive(true);
            
        
        // Level 4 hides the minimap and record bar and makes the controls invisible by alpha while
        // they still receive touches.
        if (levelNo == 4)
        {
            miniMap.SetActive(false);
            recordBar.SetActive(false);
            controls.GetComponent<CanvasGroup>().alpha = 0;
            controls.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }

        // Levels 2 to 4 hide customization. Levels 0, 1 and 5 show the drive button, though levels
        // 0 and 1 hide it again below.
        if (levelNo > 1 && levelNo < 5)
            customization.SetActive(false);
        else
            driveBtn.SetActive(true);


        missionInstructionBox.GetComponent<AudioSource>().clip = levelStats.instructionVO;
        StartCoroutine(Typer(levelStats.missionText));
        pauseButton.SetActive(true);

        if (levelNo == 0 || levelNo == 1)
        {
            driveBtn.SetActive(false);
        }

    }


    /// <summary>
    /// Shows each animScene entry for the matching scenesTime entry, so scenesTime must be at least
    /// as long as animScene. storySkipped is checked only between scenes, so a skip takes effect
    /// when the current wait ends. With no story scenes, the coroutine goes straight to the reveal.
    /// </summary>
    public IEnumerator LevelAnims()
    {
        miniMap.SetActive(false);
        if (levelStats.animScene.Length != 0)
        {
            activeLevel.transform.GetChild(0).gameObject.SetActive(true);
            for (int i = 0; i < levelStats.animScene.Length; i++)
            {
                if (!storySkipped)
                {
                    levelStats.animScene[i].SetActive(true);

                    yield return new WaitForSeconds(levelStats.scenesTime[i]);
                    levelStats.animScene[i].SetActive(false);
                }
                else
                {
                    break;
                }
            }

            activeLevel.transform.GetChild(0).gameObject.SetActive(false);

        }
        // The same reveal as skipStory, with the same rules for levels 3, 4 and 0 to 5, run only
        // when the story played to the end.
        if (!storySkipped)
        {
            miniMap.SetActive(true);
            activeObjective = levelObj[objectiveCount];
            activeObjective.SetActive(true);

            winText.text = levelStats.winDialogText;
            rccCamera.SetActive(true);
            if (levelNo == 3)
            {
              
                rccCamera.SetActive(false);
                rccCanvas.SetActive(false);
            }
            else
            {
                rccCanvas.SetActive(true);
            }
              
            if (levelNo == 4)
            {
          
                miniMap.SetActive(false);
                recordBar.SetActive(false);
                controls.GetComponent<CanvasGroup>().alpha = 0;
                controls.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }


            if (levelNo > 1 && levelNo < 5)
            {
                customization.SetActive(false);
            }
            else
                driveBtn.SetActive(true);

            missionInstructionBox.GetComponent<AudioSource>().clip = levelStats.instructionVO;
            StartCoroutine(Typer(levelStats.missionText));
            pauseButton.SetActive(true);

            if (levelNo == 0 || levelNo == 1)
            {
                driveBtn.SetActive(false);
            }
        }
        yield return 1;
    }

    /// <summary>
    /// Appends the instruction to missionText one character every 0.04 seconds and plays the text's
    /// audio source for each letter; a 50-letter text takes about 2 seconds. The waits use scaled
    /// time, so typing halts while the game is paused.
    /// </summary>
    public IEnumerator Typer(string instruction)
    {
        missionInstructionBox.SetActive(true);
        yield return new WaitForSeconds(0.04f);
        foreach (char letter in instruction)
        {
            missionText.GetComponent<AudioSource>().Play();
            missionText.text += letter;
            yield return new WaitForSeconds(0.04f);
        }
    }

    /// <summary>
    /// Close handler for the mission box; it starts the level clock and links the camera and
    /// minimap to the car found in the scene.
    /// </summary>
    public void DeactiveMissionDialog()
    {
        missionInstructionBox.SetActive(false);
        StartLevel();
        // FindObjectOfType returns the first active car controller, or null when none exists; in
        // that case the branch below hides the minimap.
        rccCamera.GetComponent<RCC_Camera>().playerCar = FindObjectOfType<RCC_CarControllerV3>();

       

        GetComponent<AudioSource>().volume = 1;

        if (rccCamera.GetComponent<RCC_Camera>().playerCar != null)
        {
            miniMap.GetComponentInChildren<bl_HudManager>().LocalPlayer = rccCamera.GetComponent<RCC_Camera>().playerCar.transform;       
            
            FindObjectOfType<RCC_CarControllerV3>().maxEngineSoundVolume = 0.85f;
            FindObjectOfType<RCC_CarControllerV3>().maxEngineSoundPitch = 1.75f;
            FindObjectOfType<RCC_CarControllerV3>().minEngineSoundPitch = 0.75f;
        }
        else
        {
            miniMap.SetActive(false);
        }
        
            

        // Level 5 plays without driving controls or minimap.
        if (levelNo == 5)
        {
            controls.SetActive(false);
            miniMap.SetActive(false);
        }
    }

    public void StartTimer()
    {
        timerRef.StartTimer(targetTime);
    }

    /// <summary>
    /// Uses the level's time as the countdown length and logs a GameAnalytics progression start for
    /// the level.
    /// </summary>
    public void StartLevel()
    {
        targetTime = levelStats.time;
        StartTimer();
        GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Level " + levelNo + " Start");
    }

    /// <summary>
    /// Called when an objective is completed: it hides that objective, then moves to the next one
    /// and shows it. With three objectives, calls raise objectiveCount to 1, 2 and then 3, and the
    /// third call wins the level, showing the win dialog after 2 seconds.
    /// </summary>
    public void UpdateObjective()
    {
        
         levelObj[objectiveCount].SetActive(false);
        objectiveCount++;
        if (objectiveCount >= levelObj.Length)
        {
            gameOver = true;
            StartCoroutine(UIManager.instance.GameOverUI(true, 2));
        }
        else
        {
            activeObjective = levelObj[objectiveCount];
            activeObjective.SetActive(true);
        }
    }

    /// <summary>
    /// Subtracts damage and mirrors the result on the slider. Starting at 100, four hits of 30 give
    /// 70, 40, 10 and -20; the fourth disables controls and shows the loss dialog after 2 seconds,
    /// and later hits only move the slider.
    /// </summary>
    public void ReducePlayerHealth(float damage)
    {
        playerHealth -= damage;
        HealthSlider.value = playerHealth;
        if (playerHealth <= 0 && deadOnce)
        {
            deadOnce = false;

            gameOver = true;
            UIManager.instance.DisableAllControls();
            StartCoroutine(UIManager.instance.GameOverUI(false, 2));
        }
    }


}
