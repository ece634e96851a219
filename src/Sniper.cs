using UnityEngine;

/// <summary>
/// Stands on a roof once the aim comes out.
/// </summary>
public class Sniper : MonoBehaviour {

	public void InitWithIndex(int index, Vector3 spot) {
		transform.position = spot;
		gameObject.SetActive(false);
	}

	public void Show() {
		gameObject.SetActive(true);
	}
}
