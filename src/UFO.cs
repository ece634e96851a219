using System.Collections;
using UnityEngine;

/// <summary>
/// Comes when the power runs out and takes the player after a few seconds.
/// </summary>
public class UFO : MonoBehaviour {

	public float _Float_Height;
	public float _Float_TakeTime;

	private GameManager _GameManager;

	public void Init() {
		if (_GameManager == null) {
			_GameManager = FindObjectOfType<GameManager>();
		}
		gameObject.SetActive(false);
	}

	public void Show() {
		Vector3 pos = _GameManager._Player.transform.position;
		pos.y = _Float_Height;
		transform.position = pos;
		gameObject.SetActive(true);
		StartCoroutine(TakePlayer());
	}

	IEnumerator TakePlayer() {
		yield return new WaitForSeconds(_Float_TakeTime);
		_GameManager.GameOver(5);
	}
}
