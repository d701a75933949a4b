/*
 * Types a string into a UI Text one character at a time, playing the box's sound per character,
 * using the level's story text when none is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoTyper : MonoBehaviour {
    [TextArea]
    public string text;
    public GameObject NextButton;
    public Text textBox;
    void Start () {
        if(text == string.Empty){
            text = GameManager.instance.levelStats.storyText;
            StartCoroutine(Typer(text, textBox));
        }
        else {
            string instruction = text;
            text = string.Empty;
            StartCoroutine(Typer(instruction,textBox));
        }
    }
    void Update () {
    }
    /// <summary>
    /// Appends to whatever textBox already shows, at 0.04 s per character, so 50 characters take
    /// about 2 seconds.
    /// </summary>
    public IEnumerator Typer(string instruction, Text textBox){
        yield return new WaitForSeconds (0.04f);
        foreach(char c in instruction){
            //audio char type
            textBox.GetComponent<AudioSource> ().Play ();
            //instruction text
            textBox.text += c;
            yield return new WaitForSeconds (0.04f);
        }
    }
}
