/*
 * Clickable sprite that hides once the saved car number reaches its tag, and on click either
 * messages the objective handler or opens the cash dialog.
 */
using UnityEngine;

public class SpriteButtonEventHandler : MonoBehaviour
{
	public GameObject target;
	public string message;

	public GameObject notEnoughCashDialog;

	void Start()
	{
		// The tag must parse as an integer; tag "3" hides this when SelectedCarNo is 3 or more.
		if(PlayerPrefs.GetInt("SelectedCarNo")>=int.Parse(gameObject.tag))
		{
			gameObject.SetActive(false);
		}
	}

	void OnMouseDown()
	{
		target = FindObjectOfType<ObjectiveHandler>().gameObject;

		// Substring match, not equality, against the saved car name.
		if(PlayerPrefs.GetString("SelectedCarName").Contains(this.gameObject.name))
		{
			if(target != null)
				target.SendMessage(message);
		}
		else
		{
			notEnoughCashDialog.SetActive(true);
		}
	}
}
