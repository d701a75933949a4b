/*
 * Per-level data read by GameManager, Timer and UIManager: timing, story scenes with parallel
 * durations, objectives, texts, voice clips and cash reward.
 */
using UnityEngine;

public class LevelStats : MonoBehaviour
{

    public float time;
    public int pointsToWin;

    public GameObject[] animScene;
    public float[] scenesTime;

    public GameObject[] objectives;
    public GameObject[] spawnPoints;

    public string missionText;
    public string storyText;
    public string winDialogText;

    public AudioClip instructionVO;
    public AudioClip winVO;

    public int levelCompleteCash;
}
