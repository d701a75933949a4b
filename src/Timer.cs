/*
 * Counts a level's time down each frame once GameManager.StartTimer calls StartTimer, showing the
 * remaining seconds on a slider. When time runs out it triggers the loss dialog without delay. It
 * does nothing while stop is true, which is its starting state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour
{

    public Slider timeSlider;
    private float minutes;
    private float seconds;
    private string minuteText;
    private string secondsText;
    private float totalTime;
    public float timeLeft = 300.0f;
    public bool stop = true;
    private bool callOnce = true;


    /// <summary>
    /// The slider maximum comes from the level's LevelStats while the count starts from the
    /// argument; GameManager passes the same value for both.
    /// </summary>
    public void StartTimer(float from)
    {
        timeSlider.maxValue = GameManager.instance.levelStats.time;
        stop = false;
        timeLeft = from;
        totalTime = from;
    }

    void Update()
    {
        if (stop)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        minutes = Mathf.Floor(timeLeft / 60);
        seconds = Mathf.Floor(timeLeft % 60);
        if (seconds > 59)
        {
            seconds = 59;
        }
        // minutes turns negative as soon as timeLeft drops below zero: at -0.01 seconds,
        // Floor(-0.01 / 60) is -1, so running out of time is caught within one frame.
        if (minutes < 0.0f)
        {
            stop = true;
            minutes = 0.0f;
            seconds = 0.0f;
            
            StartCoroutine(UIManager.instance.GameOverUI(false, 0));
        }
        if (minutes < 10)
        {
            minuteText = "0" + minutes;
        }
        else
        {
            minuteText = minutes.ToString();
        }
        if (seconds < 10)
        {
            secondsText = "0" + seconds;
        }
        else
        {
            secondsText = seconds.ToString();
        }

        timeSlider.value = timeLeft;

     
    }

  
}
