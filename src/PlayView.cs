using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-run display: score, combo slots, level, the power gauge and the hurry-up sign.
/// </summary>
public class PlayView : MonoBehaviour {

	public GameManager _GameManager;
	public Text _Text_Score;
	public Text _Text_AddScore;
	public Text _Text_DifLevel;
	public GameObject[] _Arr_Combo;
	public GameObject _Go_HurryUp;
	public Image _Image_Power;

	public void Init(int themaIndex) {
		SetScore(0, 0);
		_Text_AddScore.text = "";
		SetDifLevel(0);
		ClearCombo();
		_Go_HurryUp.SetActive(false);
		gameObject.SetActive(false);
	}

	public void Show() {
		gameObject.SetActive(true);
	}

	void Update() {
		_Image_Power.fillAmount = Mathf.Clamp01((float)_GameManager.GetPower() / _GameManager._Int_MaxPower);
		// The sign shown at power 3 goes once a continue or a combo refills the power.
		if (_GameManager.GetPower() > 3) {
			_Go_HurryUp.SetActive(false);
		}
	}

	public void SetScore(int score, int addScore) {
		_Text_Score.text = score.ToString();
		_Text_AddScore.text = "+" + addScore;
	}

	/// <summary>
	/// Lights slot index, the combo before the ring that calls it.
	/// </summary>
	public void SetCombo(int index) {
		_Arr_Combo[index].SetActive(true);
	}

	public void FailCombo() {
		ClearCombo();
	}

	public void CompleteCombo() {
		ClearCombo();
	}

	private void ClearCombo() {
		for (int i = 0; i < _Arr_Combo.Length; i++) {
			_Arr_Combo[i].SetActive(false);
		}
	}

	public void ShowHurryUp() {
		_Go_HurryUp.SetActive(true);
	}

	public void SetDifLevel(int difLevel) {
		_Text_DifLevel.text = "LEVEL " + difLevel;
	}
}
