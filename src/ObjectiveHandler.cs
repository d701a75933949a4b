/*
 * Plays a cutscene sequence when the player enters this trigger, then advances the game's
 * objective. Entering starts LevelAnims, which lowers the GameManager audio volume, hides the
 * minimap, camera and canvas, shows each scene object in turn for its listed time, restores only
 * the minimap and calls GameManager.UpdateObjective.
 */
using UnityEngine;
using System.Collections;

public class ObjectiveHandler : MonoBehaviour
{
    public bool enableSpriteButtons;
    public GameObject[] animScene;
    /// <summary>
    /// Seconds per scene, read by the same index as animScene, so it needs at least as many entries
    /// as animScene.
    /// </summary>
    public float[] scenesTime;
    public GameObject pos;

    void Awake()
    {

    }

    void Start()
    {

    }


    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {

            // Each entry by a Player-tagged collider starts another run of the sequence.
            StartCoroutine(LevelAnims());

            GameManager.instance.miniMap.GetComponent<bl_HudManager>().enabled = false;

        }
    }

    public IEnumerator LevelAnims()
    {
        GameManager.instance.GetComponent<AudioSource>().volume = 0.1f;
        GameManager.instance.miniMap.SetActive(false);
        GameManager.instance.rccCamera.SetActive(false);
        GameManager.instance.rccCanvas.SetActive(false);
        if (animScene.Length != 0)
        {
            for (int i = 0; i < animScene.Length; i++)
            {
                //If there is animationScene calls the first(i=0) scene depending on the index
                animScene[i].SetActive(true);
                //Wait the time the specific animscene is playing
                yield return new WaitForSeconds(scenesTime[i]);
                //Turns the scene off before the next
                animScene[i].SetActive(false);
            }
        }
        GameManager.instance.miniMap.SetActive(true);


       
        updateObjective();
        if (enableSpriteButtons)
        {
            SpriteButtonEventHandler[] buttons = FindObjectsOfType<SpriteButtonEventHandler>();
            foreach (SpriteButtonEventHandler button in buttons)
            {
                // Expects every sprite button to carry a BoxCollider, turning it on once the
                // scenes have finished.
                button.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
        yield return 1;
    }

    public void updateObjective()
    {
        GameManager.instance.UpdateObjective();
    }

    public void setCarPosition()
    {
        GameManager.instance.rccCamera.GetComponent<RCC_Camera>().playerCar.transform.position = pos.transform.position;
    }

}
