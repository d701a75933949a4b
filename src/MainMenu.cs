/*
 * Main menu screen: it logs a progression event and shows a banner unless ads were removed. The
 * play button loads the level selection scene asynchronously while FixedUpdate fills the loading
 * bar. Other buttons start or restore in-app purchases or open store pages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
public class MainMenu : MonoBehaviour {

    public Transform LoadingDailog;

    public Image LoadingFiller;

    [HideInInspector]
    public AsyncOperation asyncLevelLoad;

    private AudioSource myAudio;

    void Start()
    {
        // Resets time in case the previous scene was left paused or at game over with timeScale 0.
        Time.timeScale = 1;
        myAudio = GetComponent<AudioSource>();
        GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Main Menu");
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            ConsoliAds.Instance.ShowBanner(0);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void FixedUpdate()
    {
        try
        {
            if (asyncLevelLoad != null)
            {
                // Here the progress is written to the fill unclamped.
                LoadingFiller.fillAmount = asyncLevelLoad.progress;
            }

        }
        catch(System.NullReferenceException)
        {
            Debug.Log("Async not loaded!");
           
        }
     
    }

    void PlayClickSound()
    {
        myAudio.Play();
    }

    public void PlayButton()
    {
        PlayClickSound();
        LoadingDailog.gameObject.SetActive(true);

        // The interstitial is attempted only on Android and iOS builds, and only while RemoveAds
        // is 0.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(0);
            }
        }
        StartCoroutine(Loading("LevelSelection"));


    }

    public void RemoveAdsButton()
    {
        PlayClickSound();
        GSF_InAppController.Instance.BuyInAppProduct(0);
    }

    public void Restore()
    {
        PlayClickSound();
        GSF_InAppController.Instance.RestorePurchases();
    }

    /// <summary>
    /// Both link buttons open fixed store pages through the platform browser.
    /// </summary>
    public void MoreGamesButton()
    {
        PlayClickSound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void RateUsButton()
    {
        PlayClickSound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.car.tycoon.game");
    }


    IEnumerator Loading(string LevelName)
    {
           asyncLevelLoad = SceneManager.LoadSceneAsync(LevelName);
           yield return asyncLevelLoad;       
    }


}
