/*
 * Runs the settings panel, reading and toggling sound, alarm and language values through
 * DataConrol. ShowSettingView activates it and refreshes the icon alphas and the language label
 * from the stored values.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingView : MonoBehaviour {

	public UIControl _Uicontrol;
	public GameManager _GameManager;

	public Button _Btn_Sound;
	public Button _Btn_AlarmIcon;
	public Text _Text_Language;

	private void InitSettingView()
	{
		// If GameManager is not assigned in the inspector, it is looked up in the scene.
		if (_GameManager == null) 
		{
			_GameManager = FindObjectOfType<GameManager> ();
		}
        
        

		InitAlarmIcon ();
		InitSoundIcon ();
		InitLanguateText ();
	}

	/// <summary>
	/// The icon is at full alpha when on and half when off. ColorBlock is a struct, so the modified
	/// copy must be assigned back to the button.
	/// </summary>
	private void InitSoundIcon()
	{
		Color color;
		ColorBlock cb = _Btn_Sound.colors;

		color = cb.normalColor;
		if (DataConrol.Instance.GetSoundFlag ()) 
		{
			color.a = 1.0f;
		}
		else 
		{
			color.a = 0.5f;
		}
		cb.highlightedColor = color;
		cb.normalColor = color;
		_Btn_Sound.colors = cb;
	}

	private void InitAlarmIcon()
	{
		Color color;
		ColorBlock cb = _Btn_AlarmIcon.colors;

		color = cb.normalColor;
		if (DataConrol.Instance.GetAlarmFlag ()) 
		{
			color.a = 1.0f;
		} 
		else 
		{
			color.a = 0.5f;
		}
		cb.highlightedColor = color;
		cb.normalColor = color;
		_Btn_AlarmIcon.colors = cb;
	}

	private void InitLanguateText()
	{
		int languageIndex = DataConrol.Instance.GetLanguageIndex ();
		// Indexes 0 to 3 map to labels, and any other value leaves the text unchanged.
		switch(languageIndex)
		{
		case 0:
			_Text_Language.text = "ENG";
			break;
		case 1:
			_Text_Language.text = "KOR";
			break;
		case 2:
			_Text_Language.text = "JPN";
			break;
		case 3:
			_Text_Language.text = "CHN";
			break;
		}
	}

	public void ShowSettingView()
	{
		gameObject.SetActive (true);
		InitSettingView ();
	}

	private void HideSettingView()
	{
		gameObject.SetActive (false);
	}

	public void OnClickedBtn_Close()
	{
		_GameManager._SoundManager.Play_Button ();
		HideSettingView ();
	}

	/// <summary>
	/// The new flag is saved first, then the sound manager is switched and the icon is redrawn from
	/// the stored value.
	/// </summary>
	public void OnClickedBtn_Sound()
	{
		bool soundFlag = DataConrol.Instance.GetSoundFlag ();

		soundFlag = !soundFlag;

		DataConrol.Instance.SetSoundFlag (soundFlag);

		if (soundFlag) {
			_GameManager._SoundManager.SoundOn ();
		} 
		else 
		{
			_GameManager._SoundManager.SoundOff ();
		}

		InitSoundIcon ();
		_GameManager._SoundManager.Play_Button ();
	}

	public void OnClickedBtn_Language()
	{
		int index = DataConrol.Instance.GetLanguageIndex ();

		// The incremented index is stored and the label is re-read from DataConrol.
		DataConrol.Instance.SetLanguageIndex (index + 1);
		InitLanguateText ();
		_GameManager._SoundManager.Play_Button ();
	}

	public void OnClickedBtn_Restore()
	{
		_GameManager._SoundManager.Play_Button ();
	}

	public void OnClickedBtn_Notice()
	{
		_GameManager._SoundManager.Play_Button ();
		// This inverts the stored alarm flag and redraws its icon.
		DataConrol.Instance.SetAlarmFlag (!DataConrol.Instance.GetAlarmFlag ());
		InitAlarmIcon ();
	}

	public void OnClickedBtn_Tutorial()
	{
		_Uicontrol.ShowTutorial ();
	}
}
