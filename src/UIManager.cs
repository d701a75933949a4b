/*
 * Handles pause and resume, scene reloads for restart, next level and menu, and the end-of-level
 * flow. GameOverUI, started by GameManager or Timer, shows the win or loss dialog once, records
 * progress and cash in PlayerPrefs on a win, then freezes time and mutes audio. Loading resets
 * timeScale before reloading so the next scene starts unfrozen, and FixedUpdate shows the load
 * progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class UIManager : MonoBehaviour
{
  

    public GameObject cashBox;
    /// <summary>
    /// Compared with the car's CurrentLevel on a win; equality marks the car's final level.
    /// </summary>
    public int totalLevels;
    public static UIManager instance;

    public GameObject[] Controls;

    public GameObject joyStick;
    public GameObject joyStickBg;

    public GameObject PauseDialouge;
    public GameObject LoadingDialouge;
    public GameObject WinDialouge;
    public GameObject LoseDialouge;
    public GameObject Next;

    public AudioClip winAud;
    public AudioClip loseAud;
    /// <summary>
    /// Filled with every AudioSource in the scene at pause time; StopAllAudios and ResumeAllAudios
    /// mute and unmute this list.
    /// </summary>
    public AudioSource[] stopAudios;

    private AsyncOperation asyncOperation;
    public Image LoadingFiller;
    private bool callOnce;

    /// <summary>
    /// Latched by the first GameOverUI call that finishes its delay, so timer, health and objective
    /// endings show only one dialog.
    /// </summary>
    public bool gameOverOnce = true;

    void Awake()
    {
        Time.timeScale = 1;
        // Shows the saved cash as soon as the scene wakes; updatePrice keeps the box in step
        // afterwards.
        cashBox.GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt("cash");
        instance = this;
    }
 
    public void Pause()
    {
        stopAudios = FindObjectsOfType<AudioSource>();
        PauseDialouge.SetActive(true);
        StopAllAudios();
        // With timeScale 0, scaled waits such as those in Typer and GameOverUI stop until Resume.
        Time.timeScale = 0;
        
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(2);
            }
        }
    }

    public void Resume()
    {
        PauseDialouge.SetActive(false);
        Time.timeScale = 1;
        ResumeAllAudios();
    }

    public void Restart()
    {
        Time.timeScale = 1;
        // Reloads the current scene; GameManager then rebuilds the same level from PlayerPrefs.
        StartCoroutine(Loading(Application.loadedLevelName));
    }

    public void Menu()
    {
        StartCoroutine(Loading("MainMenu"));
    }

    public void NextLevel()
    {
        // Advances the car's CurrentLevel by one before reloading, so GameManager.SetLevelData
        // picks the next level.
        PlayerPrefs.SetInt(PlayerPrefs.GetString("SelectedCarName") + "CurrentLevel", PlayerPrefs.GetInt(PlayerPrefs.GetString("SelectedCarName") + "CurrentLevel") + 1);
        StartCoroutine(Loading(Application.loadedLevelName));
    }

    private void StopAllAudios()
    {
        foreach (AudioSource aud in stopAudios)
        {
            aud.mute = true;
        }
    }

    private void ResumeAllAudios()
    {
        foreach (AudioSource aud in stopAudios)
        {
            aud.mute = false;
        }
    }

    public void DisableAllControls()
    {
        foreach (GameObject control in Controls)
        {
            control.SetActive(false);
        }
    }

    /// <summary>
    /// Lowers the music and fades in, then waits delayTime seconds of scaled time before the
    /// once-only check; Timer passes 0 and GameManager passes 2.
    /// </summary>
    public IEnumerator GameOverUI(bool result, float delayTime)
    {

        GetComponent<AudioSource>().volume = 0.3f;
        Fader.Instance.FadeIn(1);
        yield return new WaitForSeconds(delayTime);
        if (gameOverOnce)
        {

            gameOverOnce = false;
            if (result)
            {

                GameManager.instance.myAudio.PlayOneShot(winAud);
                WinDialouge.GetComponent<AudioSource>().clip = GameManager.instance.levelStats.winVO;
                WinDialouge.SetActive(true);
                Fader.Instance.FadeOut(1);

                yield return new WaitForSeconds(1.0f);

                // Winning the car's final level hides Next and sets a flag named after the car,
                // which LevelSelection.Start reads to enable another car button.
                if (PlayerPrefs.GetInt(PlayerPrefs.GetString("SelectedCarName") + "CurrentLevel") == totalLevels)
                {

                    Next.SetActive(false);
                    string nextTobeUnlock = string.Empty;
                    if (PlayerPrefs.GetString("SelectedCarName").Contains("Classic"))
                    {
                        nextTobeUnlock = "GamePlayClassic";
                    }
                    else if (PlayerPrefs.GetString("SelectedCarName").Contains("GamePlayMustang"))
                    {
                        nextTobeUnlock = "GamePlayMustang";
                    }
                    else if (PlayerPrefs.GetString("SelectedCarName").Contains("GamePlayHummer"))
                    {
                        nextTobeUnlock = "GamePlayHummer";
                    }

                    PlayerPrefs.SetInt(nextTobeUnlock, 1);

                    cashUpdates();
                    UnlockLevel();

                    yield return new WaitForSeconds(2.0f);
                }
                else
                {
                    UnlockLevel();
                    cashUpdates();
                    yield return new WaitForSeconds(2.0f);
                }

                // Analytics uses the Start status, with Won or lost in the event name.
                GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, PlayerPrefs.GetString("SelectedCarName") + "_Level " + GameManager.instance.levelNo + " Won");

                if (PlayerPrefs.GetInt("RemoveAds") == 0)
                {
                    ConsoliAds.Instance.ShowInterstitial(3);
                }

            }
            else
            {

                GameManager.instance.myAudio.PlayOneShot(loseAud);
                LoseDialouge.SetActive(true);
                Fader.Instance.FadeOut(1);
                GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, PlayerPrefs.GetString("SelectedCarName") + "_Level " + GameManager.instance.levelNo + " lost");


                if (PlayerPrefs.GetInt("RemoveAds") == 0)
                {
                    ConsoliAds.Instance.ShowInterstitial(4);
                }
            }
            // Leaves the game frozen and muted; Loading restores timeScale when a scene is
            // reloaded.
            StopAllAudios();
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// Adds the level's levelCompleteCash to the saved cash with the box animation; a reward of 0
    /// does nothing.
    /// </summary>
    public void cashUpdates()
    {
        updatePrice(GameManager.instance.levelStats.levelCompleteCash, cashAddUp());
    }

    private bool cashAddUp()
    {
        if (GameManager.instance.levelStats.levelCompleteCash < 0)
            return false;

        return true;
    }

    /// <summary>
    /// Raises the unlocked count only when the won level is the furthest one unlocked. Current
    /// level 2 with 2 unlocked gives 3, while replaying level 1 with 3 unlocked changes nothing.
    /// </summary>
    private void UnlockLevel()
    {
        if (PlayerPrefs.GetInt(PlayerPrefs.GetString("SelectedCarName") + "CurrentLevel") == PlayerPrefs.GetInt(PlayerPrefs.GetString("SelectedCarName") + "UnlockedLevels"))
        {
            PlayerPrefs.SetInt(PlayerPrefs.GetString("SelectedCarName") + "UnlockedLevels", PlayerPrefs.GetInt(PlayerPrefs.GetString("SelectedCarName") + "UnlockedLevels") + 1);
        }
    }

    IEnumerator Loading(string sceneName)
    {
        // GameOverUI and Pause leave timeScale at 0, so it is reset before the load.
        Time.timeScale = 1;
        LoadingDialouge.SetActive(true);
        asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        yield return asyncOperation;
    }

    void FixedUpdate()
    {
        try
        {
            if (asyncOperation != null)
            {
            
                // Mirrors the reload's progress on the loading bar; the try block logs instead of
                // throwing if a reference is missing.
                LoadingFiller.fillAmount = Mathf.Clamp(asyncOperation.progress, 0, 1);

                if (asyncOperation.progress >= 0.9f && callOnce)
                {                 
                    callOnce = false;
                }
            }
        }
        catch (System.NullReferenceException)
        {
            Debug.Log("Async not loaded!");
        }
    }


    /// <summary>
    /// Adds price to the saved cash, so a negative price subtracts. With 25000 saved and a price of
    /// 5000, the box and PlayerPrefs show 30000 at once. Meanwhile iTween grows the box to 1.5
    /// scale, slides it in from local position 700, -384 and shrinks it after a 1 second delay.
    /// </summary>
    public void updatePrice(int price, bool addUp)
    {
        if (price == 0)
            return;

        int cash = PlayerPrefs.GetInt("cash") + price;

        iTween.ScaleTo(cashBox, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 1.0, "easeType", iTween.EaseType.easeOutBack, "delay", 0, "isLocal", true));
        iTween.MoveFrom(cashBox, iTween.Hash("x", 700f, "y", -384f, "time", 1.0, "easeType", iTween.EaseType.linear, "delay", 0, "isLocal", true));

        iTween.ScaleTo(cashBox, iTween.Hash("x", 0.1f, "y", 0.11f, "time", 1.0, "easeType", iTween.EaseType.easeOutBack, "delay", 1.0, "isLocal", true));
        cashBox.GetComponent<Text>().text = string.Empty + cash;
        PlayerPrefs.SetInt("cash", cash);
    }

}
