/*
 * Drives the game-over screen. Init prepares the end character and the theme's end-motion objects,
 * and it must run before Show, which relies on them. Show activates one motion and fills in the
 * best score, achievements and reward buttons, then a coroutine ticking once a second counts down
 * the cooldowns of the ad reward and the free gift. Rewards are random coin amounts credited
 * through GameManager and animated by ShowCoinSpread. The review and social-page rewards are
 * granted when the app resumes after the external page was opened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class ResultView : MonoBehaviour {

	public GameManager _GameManager;
	public LanguageControl _Lang;
	public Text _Text_BestScore;
	public Animation _Animation;
	public Animation _Animation_GameOver;
	public Button _Btn_ADCoin;
	public Image _Image_ADCoin;
	public Text _Text_ADCoinCount;
	public Button _Btn_Gift;
	public Image _Image_Gift;
	public Text _Text_GiftCount;
	public GameObject _Go_GatchaFrame;
	public ParticleSystem _CoinParticle;

	/// <summary>
	/// There is one end motion per index passed to Show. Every entry except the last is re-created
	/// from the asset loader when the theme changes, while the last entry keeps the object assigned
	/// in the scene.
	/// </summary>
	public EndMotion[] _Arr_EndMotion;

	public Text _Text_Gold;

	/// <summary>
	/// This is instantiated in Init for the last player index and later reparented under the chosen
	/// motion's player anchor.
	/// </summary>
	private GameObject _Go_EndCharacter;
	private Animator _Animator_EndCharacter;
	public GameObject _Go_FreeGift;

	public GameObject _Go_Review;
	public Text _Text_Review;

	public GameObject _GO_Facebook;
	public Text _Text_Facebook;

	public Text _Text_FreeGift;
	public Text _Text_ADCoin;
	public Text _Text_Gatcha;


	/// <summary>
	/// These ranges go to the integer UnityEngine.Random.Range, whose upper bound is exclusive: a
	/// min of 10 and a max of 20 yield 10 to 19.
	/// </summary>
	public int _Int_MinADCoin;
	public int _Int_MaxADCoin;
	public int _Int_MinGiftCoin;
	public int _Int_MaxGiftCoin;

	/// <summary>
	/// Cooldowns are in seconds and are compared with the UTC time elapsed since the last claim
	/// stored in DataConrol.
	/// </summary>
	public double _Double_ADCoinCoolTime;
	public double _Double_GiftCoolTime;

	/// <summary>
	/// Both start at -1, so the first Init with a non-negative index or theme builds its objects.
	/// </summary>
	private int _Int_LastPlayerIndex = -1;
	private int _Int_LastThemaIndex = -1;

	/// <summary>
	/// The review and social buttons set these flags before leaving the app, and OnApplicationPause
	/// consumes them on resume.
	/// </summary>
	private bool _IsReview = false;
	private bool _IsFaceBook = false;

	/// <summary>
	/// A flag is true while its button is claimable; CheckTime stops updating that countdown until
	/// the flag is false again.
	/// </summary>
	private bool _IsActive_ADCoin;
	private bool _IsActive_Gift;

	/// <summary>
	/// When the app resumes (pauseState false) after a review or social click, this hides that
	/// button, records the claim in DataConrol and grants a gift-range coin amount.
	/// </summary>
	private void OnApplicationPause(bool pauseState)
	{
		if (!pauseState)
		{
			if (_IsReview)
			{
				_IsReview = false;
				_Go_Review.SetActive (false);
				DataConrol.Instance.SaveReviewedVersion ();
				int coin = UnityEngine.Random.Range (_Int_MinGiftCoin, _Int_MaxGiftCoin);
				_GameManager.GetCoin (coin);
				ShowCoinSpread (coin);
		}
			
			if (_IsFaceBook)
			{
				_IsFaceBook = false;
				_GO_Facebook.SetActive (false);
				DataConrol.Instance.SaveFaceBook ();
				int coin = UnityEngine.Random.Range (_Int_MinGiftCoin, _Int_MaxGiftCoin);
				_GameManager.GetCoin (coin);
				ShowCoinSpread (coin);
			}
		}
	}


	/// <summary>
	/// The end character is rebuilt only when the player index changes, and the previous one is
	/// destroyed first. The motions are rebuilt only when the theme changes. Otherwise all existing
	/// motions, including the last one, are just deactivated.
	/// </summary>
	public void Init(int index)
    {
        if (_Int_LastPlayerIndex != index)
        {
            if (_Go_EndCharacter != null)
            {
                Destroy(_Go_EndCharacter);
            }

            _Go_EndCharacter = Instantiate(AssetLoader.Instance.GetPlayerEndPrefabWithIndex(index));
            _Animator_EndCharacter = _Go_EndCharacter.GetComponentInChildren<Animator>();
        }

        if (_GameManager._Player._Int_ThemeIndex != _Int_LastThemaIndex)
        {
            _Int_LastThemaIndex = _GameManager._Player._Int_ThemeIndex;

            // The loop stops one short, so the scene-assigned last motion is never destroyed or
            // replaced.
            for (int i = 0; i < _Arr_EndMotion.Length - 1; i++)
            {
                if (_Arr_EndMotion[i] != null)
                {
                    Destroy(_Arr_EndMotion[i].gameObject);
                }

                // Each motion is parented to this view at the origin with unit scale, tilted -20
                // degrees about X, and left hidden until Show picks one.
                _Arr_EndMotion[i] = Instantiate(AssetLoader.Instance.GetEndMotionPrefabWithIndexAndThemaIndex(i, _Int_LastThemaIndex)).GetComponent<EndMotion>();
                _Arr_EndMotion[i].transform.SetParent(transform);
                _Arr_EndMotion[i].transform.localPosition = Vector3.zero;
                _Arr_EndMotion[i].transform.localScale = Vector3.one;
                _Arr_EndMotion[i].transform.localEulerAngles = new Vector3(-20, 0, 0);
                _Arr_EndMotion[i]._GameObject.SetActive(false);
            }

            _Arr_EndMotion[_Arr_EndMotion.Length - 1]._GameObject.SetActive(false);
        }
       else
        {
            for (int i = 0; i < _Arr_EndMotion.Length; i++)
            {
               
                _Arr_EndMotion[i]._GameObject.SetActive(false);
            }
        }
        // The character stays hidden here; InitEndPlayer shows it again only if the chosen motion
        // has a player anchor.
        _Go_EndCharacter.SetActive(false);
        _Int_LastPlayerIndex = index;
    }

    /// <summary>
    /// A tie counts as a new best: with best 250 and score 250, the first test fails, so the score
    /// is saved and resubmitted. A score of 100 unlocks the first achievement, but the 1000
    /// achievement needs more than 1000, so exactly 1000 earns only the first.
    /// </summary>
    private void InitResult(int index)
    {
        int bestScore = DataConrol.Instance.GetBestScore();
        int score = _GameManager.GetScore();

        InitEndPlayer(index);

		// Clearing these flags keeps a click from an earlier result from paying out on the next
		// resume.
		_IsReview = false;
		_IsFaceBook = false;

        if (bestScore > score)
        {
            _Text_BestScore.text = "BEST " + bestScore;
        }
        else
        {
            DataConrol.Instance.SetBestScore(score);
            _Text_BestScore.text = "NEW BEST!!";

            SocialControl.LeaderboardRegister(score, GPG_RDD.leaderboard_ranking);
        }

        if (score >= 100)
        {
            SocialControl.AchievementComplete(GPG_RDD.achievement_100_score);

            if (score > 1000)
            {
                SocialControl.AchievementComplete(GPG_RDD.achievement_1000_score);
            }
        }

        _Text_ADCoin.text = _Lang.getCurrentLanguageText("UI_GetGold");
        _Text_Gatcha.text = _Lang.getCurrentLanguageText("UI_NewCharacter");
        _Text_FreeGift.text = _Lang.getCurrentLanguageText("UI_FreeGift");
		_Text_Review.text = _Lang.getCurrentLanguageText("UI_Review");
		_Text_Facebook.text = _Lang.getCurrentLanguageText("UI_FaceBook");



        // The gacha frame uses the same 100-gold threshold that OnClickedBtn_Gatcha checks.
        if (DataConrol.Instance.GetGold() >= 100)
        {
            _Go_GatchaFrame.SetActive(true);
        }
        else
        {
            _Go_GatchaFrame.SetActive(false);
        }

        // Both flags are cleared so that CheckTime's InitADCoin and InitGift recompute them from
        // the stored times.
        _IsActive_ADCoin = false;
        _IsActive_Gift = false;

        StartCoroutine(CheckTime());
    }

    /// <summary>
    /// If the motion has no player anchor, the character stays hidden from Init, and Show then
    /// skips its OTL animation.
    /// </summary>
    private void InitEndPlayer(int index)
    {
        Transform tr = _Arr_EndMotion[index]._Tr_Player;

        if (tr != null)
        {
            _Go_EndCharacter.transform.SetParent(tr);
            _Go_EndCharacter.transform.localPosition = Vector3.zero;
            _Go_EndCharacter.transform.localScale = Vector3.one;
            _Go_EndCharacter.transform.localRotation = Quaternion.identity;

            _Go_EndCharacter.SetActive(true);
        }
    }

    /// <summary>
    /// For example, with a cooldown of 300 and a last claim 120 seconds ago, the button is
    /// disabled, drawn at half alpha and shows the countdown.
    /// </summary>
    private void InitADCoin()
    {
        TimeSpan time = DateTime.UtcNow.Subtract(DataConrol.Instance.GetLastFreeCoin());

        if (time.TotalSeconds >= _Double_ADCoinCoolTime)
        {
            _Btn_ADCoin.interactable = true;
            Color color = _Image_ADCoin.color;
            color.a = 1f;
            _Image_ADCoin.color = color;
            _Text_ADCoinCount.gameObject.SetActive(false);
            _IsActive_ADCoin = true;
        }
        else
        {
            _Btn_ADCoin.interactable = false;
            Color color = _Image_ADCoin.color;
            color.a = 0.5f;
            _Image_ADCoin.color = color;
            _Text_ADCoinCount.gameObject.SetActive(true);
            _IsActive_ADCoin = false;
        }
    }

    private void InitGift()
    {
        TimeSpan time = DateTime.UtcNow.Subtract(DataConrol.Instance.GetLastPresent());

        if (time.TotalSeconds >= _Double_GiftCoolTime)
        {
            _Btn_Gift.interactable = true;
            Color color = _Image_Gift.color;
            color.a = 1f;
            _Image_Gift.color = color;
            _Text_GiftCount.gameObject.SetActive(false);
            _IsActive_Gift = true;
        }
        else
        {
            _Btn_Gift.interactable = false;
            Color color = _Image_Gift.color;
            color.a = 0.5f;
            _Image_Gift.color = color;
            _Text_GiftCount.gameObject.SetActive(true);
            _IsActive_Gift = false;
        }
    }

    /// <summary>
    /// InitResult runs before the motion is activated, and index must be valid for _Arr_EndMotion.
    /// Index 5 also plays the alien sound.
    /// </summary>
    public void Show(int index)
    {
        gameObject.SetActive(true);
        InitResult(index);

        _Arr_EndMotion[index]._GameObject.SetActive(true);
        _Arr_EndMotion[index]._Animator.Play("End");

        if (_Go_EndCharacter.activeInHierarchy)
        {
            _Animator_EndCharacter.Play("OTL");
        }
        _Animation_GameOver.Play();

        if (index == 5)
        {
            _GameManager._SoundManager.Play_Alien();
        }
    }

    /// <summary>
    /// Stopping the coroutines ends the CheckTime countdown loop.
    /// </summary>
    public void Hide()
    {
        StopAllCoroutines();
        _Text_Gold.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The review button appears only when the gift is unclaimable and the stored reviewed version
    /// differs from the running version. The social button appears only when the review button is
    /// hidden, the social flag is unsaved and the gift is unclaimable, so the two never show
    /// together. The loop then refreshes countdowns each second until Hide stops it.
    /// </summary>
    IEnumerator CheckTime()
    {
        InitADCoin();
        InitGift();

		if (!_IsActive_Gift && !DataConrol.Instance.GetReviewedVersion ().Equals (Application.version)) 
		{
			_Go_Review.SetActive (true);
		} 
		else 
		{
			_Go_Review.SetActive (false);

			if (!DataConrol.Instance.GetFaceBookFlag () && !_IsActive_Gift) 
			{
				_GO_Facebook.SetActive (true);
			}
			else
			{	
				_GO_Facebook.SetActive (false);
			}
		}

        while (true)
        {
            if (!_IsActive_ADCoin)
            {
                SetCount_ADCoin();
            }

            if (!_IsActive_Gift)
            {
                SetCount_Gift();
            }

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// The remaining time is the last claim plus the cooldown minus now. At zero or below,
    /// InitADCoin reactivates the button and stops further updates. Otherwise the Minutes and
    /// Seconds components print as m:ss; 2 minutes 5 seconds becomes "2:05".
    /// </summary>
    private void SetCount_ADCoin()
    {
        TimeSpan time = DataConrol.Instance.GetLastFreeCoin().AddSeconds(_Double_ADCoinCoolTime).Subtract(DateTime.UtcNow);

        if (time.TotalSeconds <= 0)
        {
            InitADCoin();
        }
        else
        {
            if (time.Seconds > 9)
            {
                _Text_ADCoinCount.text = time.Minutes + ":" + time.Seconds;
            }
            else
            {
                _Text_ADCoinCount.text = time.Minutes + ":0" + time.Seconds;
            }
        }
    }

    /// <summary>
    /// Remaining time of an hour or more prints as hours and minutes without padding: 1 h 5 m 30 s
    /// becomes "1h5m". Shorter times print as m:ss, so 4 minutes 7 seconds becomes "4:07".
    /// </summary>
    private void SetCount_Gift()
    {
        TimeSpan time = DataConrol.Instance.GetLastPresent().AddSeconds(_Double_GiftCoolTime).Subtract(DateTime.UtcNow);

        if (time.TotalSeconds <= 0)
        {
            InitGift();
        }
        else
        {
            if (time.Hours > 0)
            {
                _Text_GiftCount.text = time.Hours + "h" + time.Minutes + "m";
            }
            else if (time.Seconds > 9)
            {
                _Text_GiftCount.text = time.Minutes + ":" + time.Seconds;
            }
            else
            {
                _Text_GiftCount.text = time.Minutes + ":0" + time.Seconds;
            }
        }
    }

    /// <summary>
    /// The particle system is cleared before it plays, so each reward restarts the burst.
    /// </summary>
    public void ShowCoinSpread(int coin)
    {
        _CoinParticle.Clear();
        _CoinParticle.Play();
        _Text_Gold.text = coin.ToString();
        _Animation.Play();
        _GameManager._SoundManager.Play_SpreadCoin();
    }

    /// <summary>
    /// Saving the claim time just before InitADCoin makes the elapsed time near zero, which
    /// disables the button and starts its countdown whenever the cooldown is positive.
    /// </summary>
    public void GetAdCoin()
    {
        int coin = UnityEngine.Random.Range(_Int_MinADCoin, _Int_MaxADCoin);
        _GameManager.GetCoin(coin);
        ShowCoinSpread(coin);
        DataConrol.Instance.SaveLastADCoint();
        InitADCoin();
    }

    public void GetGiftCoin()
    {
        int coin = UnityEngine.Random.Range(_Int_MinGiftCoin, _Int_MaxGiftCoin);
        _GameManager.GetCoin(coin);
        ShowCoinSpread(coin);
        DataConrol.Instance.SaveLastGift();
        InitGift();
    }
     

    public void OnClickedBtn_ADCoin()
    {
        _GameManager._SoundManager.Play_Button();
        _GameManager._ADControl.ShowVideoAd(2);
    }

    /// <summary>
    /// The gift is granted directly on click, with no ad shown.
    /// </summary>
    public void OnClickedBtn_Gift()
    {
        _GameManager._SoundManager.Play_Button();
        GetGiftCoin();
    }

    /// <summary>
    /// PlayerPrefs are written to disk before scene 2 loads, so stored values survive the scene
    /// change.
    /// </summary>
    public void OnClickedBtn_Gatcha()
    {
        if (DataConrol.Instance.GetGold() >= 100)
        {
            _GameManager._SoundManager.Play_Button();
            PlayerPrefs.Save();
            SceneManager.LoadScene(2);
        }
    }

    public void OnClickedBtn_Setting()
    {
        _GameManager._SoundManager.Play_Button();
        _GameManager._UIControl._SettingView.ShowSettingView();
    }

    /// <summary>
    /// The game is reset before this view hides itself and stops its countdown.
    /// </summary>
    public void OnClickedBtn_Restart()
    {
        _GameManager._SoundManager.Play_Button();
        _GameManager.InitGame();
        Hide();
    }

    /// <summary>
    /// This opens the leaderboard through SocialControl.
    /// </summary>
    public void OnClickedBtn_SelectCharacter()
    {
        SocialControl.ShowLeaderboard();
    }

	/// <summary>
	/// The flag is set before the store page opens; the reward is paid in OnApplicationPause when
	/// the app resumes.
	/// </summary>
	public void OnClickedBtn_Review()
	{
		_IsReview = true;
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.RINGDINGDONG");
	}

	/// <summary>
	/// This works the same way as the review button: the flag is paid out on resume.
	/// </summary>
	public void OnClickedBtn_FaceBook()
	{
		_IsFaceBook = true;
		Application.OpenURL ("https://www.facebook.com/examplestudiopage/");
	}
}
