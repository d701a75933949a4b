using UnityEngine;

/// <summary>
/// Full-screen fade used by the result dialogs: FadeIn darkens the screen, FadeOut clears it. It
/// runs on unscaled time, since the dialogs freeze the game right after fading.
/// </summary>
public class Fader : MonoBehaviour
{
    public static Fader Instance;
    private CanvasGroup canvasGroup;
    private float targetAlpha;
    private float speed;

    void Awake()
    {
        Instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void FadeIn(float seconds)
    {
        targetAlpha = 1;
        speed = 1 / seconds;
    }

    public void FadeOut(float seconds)
    {
        targetAlpha = 0;
        speed = 1 / seconds;
    }

    void Update()
    {
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, targetAlpha, speed * Time.unscaledDeltaTime);
    }
}
