using UnityEngine;

/// <summary>
/// The two halves of the screen steer the player while held; the ring button rings the bell the
/// player stands at.
/// </summary>
public class InputManager : MonoBehaviour {

	public GameManager _GameManager;
	public GameObject _Go_RingButton;
	public GameObject _Go_InputImage;

	/// <summary>
	/// 0 : none, 1 : left, 2 : right
	/// </summary>
	private int _Int_Direction = 0;

	public int GetDirection() {
		return _Int_Direction;
	}

	public void OnPointerDown_Left() {
		_Int_Direction = 1;
	}

	public void OnPointerDown_Right() {
		_Int_Direction = 2;
	}

	public void OnPointerUp() {
		_Int_Direction = 0;
	}

	public void ShowRingButton() {
		_Go_RingButton.SetActive(true);
	}

	public void HideRingButton() {
		_Go_RingButton.SetActive(false);
	}

	public void ShowInputImage() {
		_Go_InputImage.SetActive(true);
	}

	public void OnClickedBtn_Ring() {
		_GameManager.Ring();
		HideRingButton();
	}
}
