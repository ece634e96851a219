/*
 * Intro screen: Show and Hide toggle it, and Start plays the button sound, then starts.
 */
using UnityEngine;

public class IntroView : MonoBehaviour {

	public GameManager _GameManager;

	public void Show() {
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	public void OnClickedBtn_Start() {
		_GameManager._SoundManager.Play_Button();
		_GameManager.StartGame();
	}
}
