/*
 * Drives the car and task selection screen. Start enables car buttons earned by finishing earlier
 * cars, and SelectLevel records the chosen car in PlayerPrefs and enables its unlocked tasks.
 * LevelHandler stores the chosen task, sets the starting cash and loads the gameplay scene, while
 * FixedUpdate mirrors the load's progress on the loading bar.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

using UnityEngine.SceneManagement;
using System.Collections;

public class LevelSelection : MonoBehaviour
{
    [HideInInspector]
    public AsyncOperation asyncLevelLoad;

    private AudioSource myAudio;

    public Image LoadingFiller;

    public Transform LoadingDailog;

    public GameObject[] levelBtns;

    private int unlocklevels;

    public GameObject[] tycoonStages;

    public Text headerTxt;

    private bool callOnce = true;


    void Start()
    {
        myAudio = GetComponent<AudioSource>();
        // These flags are set by UIManager when a car's final level is won; each makes one more
        // car button interactable.
        if (PlayerPrefs.GetInt("GamePlayClassic")>0)
        {
            levelBtns[1].GetComponent<Button>().interactable = true;
        }
        if (PlayerPrefs.GetInt("GamePlayMustang") > 0)
        {
            levelBtns[2].GetComponent<Button>().interactable = true;
        }
        if (PlayerPrefs.GetInt("GamePlayHummer") > 0)
        {
            levelBtns[3].GetComponent<Button>().interactable = true;
        }

        GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Level Selection");
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void FixedUpdate()
    {
        try
        {
            if (asyncLevelLoad != null)
            {

                // The clamp keeps the fill within 0 to 1, and the try block logs instead of
                // throwing if a reference is missing while loading.
                LoadingFiller.fillAmount = Mathf.Clamp(asyncLevelLoad.progress, 0, 1);

                if (asyncLevelLoad.progress >= 0.9f && callOnce)
                {                 
                    callOnce = false;
                }
            }
        }
        catch(System.NullReferenceException)
        {
            Debug.Log("Async not loaded!");         
        }
    }

    private void PlayClickSound()
    {
        myAudio.Play();
    }

    /// <summary>
    /// Button handler for car button numbers 1 to 4. Any other value only switches panels and shows
    /// the interstitial.
    /// </summary>
    public void SelectLevel(int levelNo)
    {
        PlayClickSound();
        headerTxt.text = "Task Selection";
        levelBtns[0].transform.parent.gameObject.SetActive(false);
        tycoonStages[0].transform.parent.gameObject.SetActive(true);

        if(PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }

        if (levelNo == 1)
        {
            UnlockLevels("GamePlayClassic", levelNo);
        }
        if (levelNo == 2)
        {
            UnlockLevels("GamePlayMustang", levelNo);
        }
        if (levelNo == 3)
        {
            UnlockLevels("GamePlayHummer", levelNo);
        }
        if (levelNo == 4)
        {
            UnlockLevels("GamePlayRolsRoyce", levelNo);
        }
    }

    /// <summary>
    /// Sets the starting cash per task. Task 0 of car 0 resets cash to 0, and task 1 of cars 1, 2
    /// and 3 sets 25000, 55000 and 100000. Any other pair leaves the saved cash unchanged.
    /// </summary>
    private void setCash(int task)
    {
        if (task == 0 && PlayerPrefs.GetInt("SelectedCarNo")==0)
        {
            PlayerPrefs.SetInt("cash", 0);
        }
       else if (task == 1)
        {
            if (PlayerPrefs.GetInt("SelectedCarNo") == 1)
            {
                PlayerPrefs.SetInt("cash", 25000);
            }
            else if (PlayerPrefs.GetInt("SelectedCarNo") == 2)
            {
                PlayerPrefs.SetInt("cash", 55000);
            }
            else if (PlayerPrefs.GetInt("SelectedCarNo") == 3)
            {
                PlayerPrefs.SetInt("cash", 100000);
            }
        }
    }

    public void BackToMenu()
    {
        PlayClickSound();
        StartCoroutine(Loading("MainMenu"));
    }

    /// <summary>
    /// Writes the task under the car's CurrentLevel key, which GameManager.SetLevelData reads.
    /// Every car loads the same gameplay scene, and GameManager picks the car's level set from
    /// SelectedCarNo.
    /// </summary>
    public void LevelHandler(int task)
    {
        PlayerPrefs.SetInt(PlayerPrefs.GetString("SelectedCarName") + "CurrentLevel", task);
        setCash(task);
        StartCoroutine(Loading("GamePlayClassic"));   
    }

    IEnumerator Loading(string LevelName)
    {
        LoadingDailog.gameObject.SetActive(true);
        asyncLevelLoad = SceneManager.LoadSceneAsync(LevelName);
        yield return asyncLevelLoad;
    }

    /// <summary>
    /// Stores the car name and its zero-based number. Cars from button 2 up hide task 0, start at
    /// task 1 and get at least one unlocked task. For button 3 with 2 unlocked, tasks 1 and 2
    /// become interactable; for button 1 with nothing saved, only task 0 does.
    /// </summary>
    private void UnlockLevels(string carName, int carButtonNo)
    {
        PlayerPrefs.SetString("SelectedCarName", carName);
        PlayerPrefs.SetInt("SelectedCarNo", carButtonNo - 1);
        int firstTask = 0;
        if (carButtonNo>=2)
        {
            tycoonStages[0].SetActive(false);
            firstTask = 1;
            if (PlayerPrefs.GetInt(carName + "UnlockedLevels") == 0)
            {
                PlayerPrefs.SetInt(carName + "UnlockedLevels", 1);
            }
        }
        else
        {
            tycoonStages[0].SetActive(true);
            firstTask = 0;
        }

        unlocklevels = PlayerPrefs.GetInt(carName + "UnlockedLevels");
       // Enables tasks from firstTask up to the unlocked count inclusive; tycoonStages must hold
       // at least unlocklevels + 1 entries.
       for (int i = firstTask; i <= unlocklevels; i++)
        {
            tycoonStages[i].GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Asks the in-app purchase controller to buy product 1.
    /// </summary>
    public void unlockAllLevels()
    {
            GSF_InAppController.Instance.BuyInAppProduct(1);
    }

}
