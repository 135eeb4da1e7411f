/*
 * Displays the stored score in a text field, refreshing it on Start and on Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighscoreContainer : MonoBehaviour {
	public Text scr;
	// Use this for initialization
	public void Start () {
        UpdateScore();
	}

	public void Hide () {
		gameObject.SetActive(false);
	}
	
	public void UpdateScore(){
        scr.text = UserDataManager.Instance.GetScore().ToString();
	}

	public void Show () {
		// Refreshing before activation means the latest score is already set when the object
		// appears.
		UpdateScore();
		gameObject.SetActive(true);
	}
}
