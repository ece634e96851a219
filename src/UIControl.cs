/*
 * Routes between the game's views: it shows and hides the intro, play, continue, result, setting
 * and tutorial views as play moves from intro to result. It also enables input only during play
 * and forwards score and difficulty updates to the play view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIControl : MonoBehaviour {

	public GameManager _GameManager;
	public LanguageControl _LanguageControl;
	public InputManager _InputManager;
	public IntroView _IntroView;
	public PlayView _PlayView;
	public ContinueView _ContinueView;
	public ResultView _ResultView;
	public SettingView _SettingView;

	public GameObject _TutorialView;
	public Text _Text_Tuto_0;
	public Text _Text_Tuto_1;
	public Text _Text_Tuto_2;
	public Animator _Animator_Tutorial;
    public Text _Text_Gold;

    /// <summary>
    /// Gold text is refreshed, then the result view is prepared for the character index and the
    /// play view for the player's theme.
    /// </summary>
    public void InitWithIndex(int index)
    {
        SetGoldText();
        _ResultView.Init(index);
        _PlayView.Init(_GameManager._Player._Int_ThemeIndex);
    }

	public void Show_Intro ()
	{
		_IntroView.Show ();
		_InputManager.gameObject.SetActive (false);
	}

	public void Show_Play()
	{
        // The flag is saved before the tutorial shows, so it appears only on the first play.
        if (!DataConrol.Instance.GetTutoFlag())
        {
            DataConrol.Instance.SaveTutoFlag();
            ShowTutorial();
        }
		_IntroView.Hide ();
		_PlayView.Show ();
		_InputManager.gameObject.SetActive (true);
	}

	public void ShowTutorial()
	{
		_Text_Tuto_0.text = _LanguageControl.getCurrentLanguageText ("Tuto_0");
		_Text_Tuto_1.text = _LanguageControl.getCurrentLanguageText ("Tuto_1");
		_Text_Tuto_2.text = _LanguageControl.getCurrentLanguageText ("Tuto_2");
		_TutorialView.SetActive (true);
		_Animator_Tutorial.Play ("ShowTuto_A");
	}

	/// <summary>
	/// This plays the tutorial animator's second state.
	/// </summary>
	public void ShowTutorial_B()
	{
		_Animator_Tutorial.Play ("ShowTuto_B");
	}

	public void Show_Continue()
	{
		_InputManager.HideRingButton ();
		_ContinueView.Show ();
	}

	public void Hide_Continue()
	{
		_ContinueView.Hide ();
	}

	/// <summary>
	/// The ring button and continue view are hidden before the result screen appears.
	/// </summary>
	public void Show_Result(int index)
	{
		_InputManager.HideRingButton ();
		Hide_Continue ();
		_ResultView.Show (index);
	}

	public void HideTutorialView()
	{
		_TutorialView.SetActive (false);
	}

    public void SetGoldText()
    {
        _Text_Gold.text = DataConrol.Instance.GetGold().ToString();
    }

    public void SetScoreText(int score, int addScore)
    {
        _PlayView.SetScore(score, addScore);
    }

    public void SetDifLevel(int difLevel)
    {
        _PlayView.SetDifLevel(difLevel);
    }

	public void OnClickedBtn_Setting()
	{
		_GameManager._SoundManager.Play_Button();
		_SettingView.ShowSettingView ();
	}

    public void OnClickedBtn_SelectCharacter()
    {
        _GameManager._SoundManager.Play_Button();
        // This loads scene 1 after the button sound.
        SceneManager.LoadScene(1);
    }
}
