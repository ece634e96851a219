using UnityEngine;

/// <summary>
/// The snipers' aim: it follows the player on the ground while playing and catches on touch.
/// </summary>
public class Aim : MonoBehaviour {

	public float _Float_Speed;

	private GameManager _GameManager;
	private Vector3 _OriginPos;

	public void InitWithIndex(int index) {
		// The start is captured on first use, so each run begins from the same spot.
		if (_GameManager == null) {
			_GameManager = FindObjectOfType<GameManager>();
			_OriginPos = transform.position;
		}
		transform.position = _OriginPos;
		gameObject.SetActive(false);
	}

	public void Show() {
		gameObject.SetActive(true);
	}

	void Update() {
		if (_GameManager.GetGameState() == GameState.Play) {
			Vector3 target = _GameManager._Player.transform.position;
			target.y = _OriginPos.y;
			transform.position = Vector3.Lerp(transform.position, target, _Float_Speed * Time.deltaTime);
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.CompareTag("Player")) {
			_GameManager.GameOver(4);
		}
	}
}
