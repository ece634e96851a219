/*
 * Runs one play session as a state machine of Ready, Play, Pause and End. InitGame rebuilds the
 * player when the saved character differs and resets every counter, StartGame spawns the opening
 * coins, and the first Ring moves Ready to Play and starts the once-a-second PlayGame loop, which
 * drives the combo countdown, power drain and difficulty. Each ring adds to the combo and score, a
 * hit reports through GameOver, which offers one continue before EndGame, and other objects such
 * as Helicopter read the state through GetGameState to halt while not in Play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public ChasingCamera _MainCamera;
	public MapManager _MapManager;
	public UIControl _UIControl;
	public ObstacleManager _ObstacleManager;
	public SoundManager _SoundManager;
	public ADControl _ADControl;
	public Player _Player;

	/// <summary>
	/// Second thresholds, in rising order: level n+1 is reached once the run clock reaches element
	/// n, at most one level per tick.
	/// </summary>
	public int[] _Arr_DifLevelUpTime;

	public int _Int_StartCoinNum;

	public float _Float_MinCoinSpawnTime;
	public float _Float_MaxCoinSpawnTime;

	/// <summary>
	/// Combo length that completes a combo, seconds allowed between rings, and the full power value
	/// that refills restore.
	/// </summary>
	public readonly int _Int_MaxCombo = 10;
	public readonly int _Int_MaxComboCount = 7;
	public readonly int _Int_MaxPower = 7;

	private GameState _State;
	private int _Int_Time;
	private int _Int_Power;
	private int _Int_Score;
	private int _Int_DifLevel;
	/// <summary>
	/// EndGame maps codes 0 to 4 to achievements; GameOver also accepts code 5 outside Play.
	/// </summary>
	private int _Int_DieIndex;
	private int _Int_Combo;
	private int _Int_ComboCount;
    private int _Int_CoinCount;

	/// <summary>
	/// Allows only one continue per run: the second GameOver with this set ends the game.
	/// </summary>
	private bool _IsContinued;
	private bool _IsImotal;

	private void Awake() {	
		InitGame();
        SocialControl.Instance.Init();
	}

	public void InitGame() {
        // 첫 시작이거나 다른 캐릭터로 설정했을 때 캐릭터 변경
		if (_Player == null || _Player._Int_Index != DataConrol.Instance.GetLastCharacterIndex()) {
            // 캐릭터 변경시 기존 캐릭터는 제거한다
			if(_Player != null)
                Destroy(_Player.gameObject);
            _Player = Instantiate(AssetLoader.Instance.GetPlayerPrefabWithIndex(DataConrol.Instance.GetLastCharacterIndex())).GetComponent<Player>();
        }

		_UIControl.InitWithIndex(_Player._Int_Index);

        // A quick restart would otherwise leave the last run's clock running beside the next one.
        StopAllCoroutines();

        // Power starts full and the combo countdown starts at seven seconds, so the player has
        // that long to make the first follow-up ring.
        _Int_Power = _Int_MaxPower;
		_Int_Time = 0;
		_Int_Score = 0;
		_Int_DifLevel = 0;
		_Int_DieIndex = 0;
        _Int_CoinCount = 0;
		_Int_Combo = 0;
		_Int_ComboCount = _Int_MaxComboCount;

		_IsContinued = false;
		_IsImotal = false;

		_MainCamera.Init(_Player._Int_ThemeIndex);
        _MapManager.InitWithIndex(_Player._Int_ThemeIndex);
		_ObstacleManager.InitObstaclesWithIndex(_Player._Int_ThemeIndex);
		// The first house is fetched only after the obstacles are set up for this theme.
		_Player.InitGame(_ObstacleManager.GetFirstHouse());

		// Nothing ticks yet: Ring in Ready is what starts play.
		SetGameState(GameState.Ready);
        _UIControl.Show_Intro();
		_SoundManager.InitWithPlayer(_Player);
	}

	public void StartGame() {
        _Int_CoinCount = 0;
        // Coin count starts at zero, so _Int_StartCoinNum coins are spawned.
        while (_Int_CoinCount < _Int_StartCoinNum){
            _ObstacleManager.SpawnCoin();
            ++_Int_CoinCount;
        }

		_UIControl.Show_Play();
		_Player.StartGame();
	}

	public void FirstRing() {
		_UIControl._InputManager.ShowInputImage();
		_Player.FirstRing();
		SetGameState(GameState.Play);
		// This is the only place the clock starts; InitGame's StopAllCoroutines ends it on
		// restart.
		StartCoroutine(PlayGame());

        // Check first ring achievement
        SocialControl.AchievementComplete(GPG_RDD.achievement_my_first_run);
	}

	/// <summary>
	/// One tick per second while in Play. While the combo countdown runs, power is untouched; once
	/// it reaches zero, power drains by one per second. From 7, power hits 3 after four ticks, and
	/// below 0 the UFO comes; the loop ends with the run.
	/// </summary>
	IEnumerator PlayGame() {
		while (_State != GameState.End) {
			if(_State == GameState.Play) {
				// Time is only counted during Play; Pause and Ready fall through to a per-frame
				// wait, and a second that ends outside Play is dropped, so paused time is never added.
				yield return new WaitForSeconds(1f);
				if (_State != GameState.Play)
					continue;

                ++_Int_Time;
                DifLevelUp();
				
				// Every ring resets this to seven in AddCombo, so seven seconds without a ring
				// make FailCombo run.
				if (_Int_ComboCount > 0) {
                    --_Int_ComboCount;
					if (_Int_ComboCount <= 0) {
						FailCombo();
					}
				}else {
                    // Power drains only while the countdown is at zero, one per second.
                    --_Int_Power;

					if(_Int_Power == 3) {
						_UIControl._PlayView.ShowHurryUp();
					}

					if (_Int_Power < 0) {
						_ObstacleManager.ShowUFO();
						// The loop waits out the pause, so a continue resumes this same clock.
						SetGameState(GameState.Pause);
					}
				}
				
			}else {
				yield return null;
			}
		}
	}

    /// <summary>
    /// With thresholds {30, 60}, the level becomes 1 at second 30 and 2 at second 60, then the
    /// length check stops further changes.
    /// </summary>
    public void DifLevelUp()
    {
        if (_Int_DifLevel >= _Arr_DifLevelUpTime.Length)
            return;

		if(_Arr_DifLevelUpTime[_Int_DifLevel] <= _Int_Time) {
			_SoundManager.Play_LevelUp();

			++_Int_DifLevel;
			_UIControl.SetDifLevel(_Int_DifLevel);
			_ObstacleManager.InitWithDifLevel(_Int_DifLevel);
		}
	}

	public void EndGame() {
		SetGameState(GameState.End);
		_SoundManager.Play_GameOver();
		_UIControl.Show_Result(_Int_DieIndex);
		_ADControl.ShowEndInterstitialAd();

        // Achievement Die
        switch (_Int_DieIndex)
        {
            case 0:
                SocialControl.AchievementComplete(GPG_RDD.achievement_home);
                break;
            case 1:
                SocialControl.AchievementComplete(GPG_RDD.achievement_police);
                break;
            case 2:
                SocialControl.AchievementComplete(GPG_RDD.achievement_police_car);
                break;
            case 3:
                SocialControl.AchievementComplete(GPG_RDD.achievement_helicopter);
                break;
            case 4:
                SocialControl.AchievementComplete(GPG_RDD.achievement_sniper);
                break;
        }

        PlayerPrefs.Save();
    }

	/// <summary>
	/// Ignored during the invincibility window; the first accepted hit pauses and offers a
	/// continue, the second ends the run.
	/// </summary>
	public void GameOver(int index) {
		if (!_IsImotal) {
			// Code 5 is accepted even while paused, so it can still end a run after the UFO pause.
			if (_State == GameState.Play || index == 5) {
                _Int_DieIndex = index;
				if (_IsContinued) {
					EndGame();
				} else {
					SetGameState(GameState.Pause);
					_UIControl.Show_Continue();
				}
			}
		}
	}

	public void ContinueGame() {
		_UIControl.Hide_Continue();
        // Restores normal time flow before play resumes.
        Time.timeScale = 1f;
		_IsContinued = true;
		_Int_Power = _Int_MaxPower;
        // Hides the UFO shown when power ran out, and power is refilled just before.
        _ObstacleManager._Ufo.gameObject.SetActive(false);

		// Gives three seconds of immunity so the player is not hit again right away.
		StartCoroutine(Imotal());
		SetGameState(GameState.Play);
	}

	IEnumerator Imotal() {
		_IsImotal = true;
		_Player.Imotal();
		yield return new WaitForSeconds(3f);
		_IsImotal = false;
	}

	public void RestartGame() {
		InitGame();
        StartGame();
	}

	public void Ring() {
		if (_State == GameState.Ready) {
			AddCombo();
			FirstRing();
			_SoundManager.Play_Ring();
			_SoundManager.Play_Door();            
        } else if( _State == GameState.Play) {
			AddCombo();
			_Player.RingTargetHouse();
			_SoundManager.Play_Ring();
			_SoundManager.Play_Door();
		}
    }

    public void GetCoin(int value) {
        DataConrol.Instance.AddGold(value);
        // Keeps the count of coins on the field in step with what StartGame spawned.
        --_Int_CoinCount;
        _UIControl.SetGoldText();
    }

	/// <summary>
	/// Combo is already incremented here: the fifth ring scores 5, the tenth scores 10 and resets
	/// the combo, the rest score 1, so a full combo of ten rings gives 23 points.
	/// </summary>
	private void Scoring() {
		int point = 1;
		if(_Int_Combo == _Int_MaxCombo/2) {
			point = 5;
		}else if(_Int_Combo>=_Int_MaxCombo) {
			CompleteCombo();
			point = 10;
		}

		_Int_Score += point;
		_UIControl.SetScoreText(_Int_Score, point);
	}

	private void AddCombo() {
        // The view receives the combo value from before this ring is counted.
        _UIControl._PlayView.SetCombo(_Int_Combo);
		++_Int_Combo;
		_Int_ComboCount = _Int_MaxComboCount;
		Scoring();
	}

	/// <summary>
	/// Power is refilled but the countdown stays at zero, so the next ticks start draining it at
	/// once.
	/// </summary>
	private void FailCombo() {
		_ObstacleManager.HideAllOwner();
        _SoundManager.Stop_Owner();
		_Int_Combo = 0;
		_UIControl._PlayView.FailCombo();
		_Int_Power = _Int_MaxPower;
	}

	/// <summary>
	/// Unlike FailCombo, the countdown is also refilled, so power does not drain straight after a
	/// completed combo.
	/// </summary>
	private void CompleteCombo() {
		_ObstacleManager.HideAllOwner();
		_UIControl._PlayView.CompleteCombo();
		_Int_Combo = 0;
		_Int_ComboCount = _Int_MaxComboCount;
		_Int_Power = _Int_MaxPower;
	}

	//GetSet
	public GameState GetGameState() {
		return _State;
	}

	public int GetScore() {
		return _Int_Score;
	}

	public int GetPower() {
		return _Int_Power;
	}

	public int GetDifLevel() {
		return _Int_DifLevel;
	}

	public int GetCombo() {
		return _Int_Combo;
	}

	public int GetComboCount() {
		return _Int_ComboCount;
	}

	private void SetGameState(GameState state) {
		_State = state;
	}

}
