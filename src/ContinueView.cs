using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers one continue after a catch; when the countdown runs out the run ends.
/// </summary>
public class ContinueView : MonoBehaviour {

	public GameManager _GameManager;
	public Text _Text_Count;
	public int _Int_CountTime;

	public void Show() {
		gameObject.SetActive(true);
		StartCoroutine(CountDown());
	}

	IEnumerator CountDown() {
		for (int i = _Int_CountTime; i > 0; i--) {
			_Text_Count.text = i.ToString();
			yield return new WaitForSeconds(1f);
		}
		_GameManager.EndGame();
	}

	public void Hide() {
		StopAllCoroutines();
		gameObject.SetActive(false);
	}

	public void OnClickedBtn_Continue() {
		_GameManager._ADControl.ShowVideoAd(1);
	}

	public void OnClickedBtn_Close() {
		_GameManager.EndGame();
	}
}
