/*
 * Logs a splash progression event, waits mPlaySceneInSeconds (6 by default), then loads the scene
 * at build index mNextScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
public class StartNextScene : MonoBehaviour
{
    public int mNextScene = 1;
    public float mPlaySceneInSeconds = 6.0f;

    void Start ()
    {
        GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Splash");
        StartCoroutine(PlayScene());
    }

    IEnumerator PlayScene()
    {
        yield return new WaitForSeconds(mPlaySceneInSeconds);

        SceneManager.LoadScene(mNextScene);
    }
}
