/*
 * A single persistent store for player progress and settings, backed by PlayerPrefs. The Instance
 * getter finds or creates one object that survives scene loads, and Awake loads every saved value
 * into fields once. Getters return those cached fields. Setters update the field and then write
 * the matching key. Only the ad, gift and character-ownership writes call PlayerPrefs.Save
 * immediately; the rest are flushed when the app pauses.
 */
using UnityEngine;

using System;
using System.Globalization;

public class DataConrol : MonoBehaviour {
    #region Key Values
    private const string _KEY_CharacterIndex = "KEY_0_";
    private const string _KEY_LastCharacterIndex = "KEY_1";
    private const string _KEY_Gold = "KEY_2";
    private const string _KEY_BestScore = "KEY_3";
    private const string _KEY_Sound = "KEY_4";
    private const string _KEY_Alarm = "KEY_5";
    private const string _KEY_Language = "KEY_6";
    private const string _KEY_LastADCoin = "KEY_7";
    private const string _KEY_LastGift = "KEY_8";
    private const string _KEY_TUTO = "KEY_9";
    private const string _KEY_LASTCONTINUE = "KEY_10";
    private const string _KEY_REIVEDVERSION = "KEY_11";
    private const string _KEY_FACEBOOK = "KEY_12";

    // Singleton

    private static DataConrol _Instance = null;
    /// <summary>
    /// If no instance exists, one is created. AddComponent runs Awake on it, which loads the saved
    /// data before the getter returns the instance.
    /// </summary>
    public static DataConrol Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<DataConrol>();
                if (_Instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = "DataControl";
                    _Instance = obj.AddComponent<DataConrol>();
                    // 씬 변경시 파괴하지않음.
                    DontDestroyOnLoad(obj);
                }
            }
            return _Instance;
        }
    }

    #endregion

    #region Member Varibale
    private int _Int_LastCharacterIndex;
    private int _Int_Gold;
    private int _Int_BestScore;
    private int _Int_LanguageIndex;              // -1 : 최초 0 : eng 1 : kr

    /// <summary>
    /// These hold UTC times. A missing key parses to a fixed early default until one of the Save
    /// methods writes the current time.
    /// </summary>
    private DateTime _LastADCoin;
    private DateTime _LastGift;
    private DateTime _LastADContinue;

    private bool _Bool_SoundFlag;
    private bool _Bool_AlarmFlag;       // Noti
    /// <summary>
    /// One owned flag per character, sized to _Int_NumOfCharacter (32) by Load_AllCharacterIndex.
    /// </summary>
    private bool[] _Arr_CharacterIndex;
    private bool _Bool_TutoFlag;
    private string _Str_ReviedVersion;

    private bool _Bool_FaceBook;
    private readonly int _Int_NumOfCharacter = 32;
    #endregion

    /// <summary>
    /// The first instance loads the data before claiming the singleton and persisting. Any later
    /// copy destroys its own GameObject, so values are held in one place.
    /// </summary>
    private void Awake()
    {
        if (_Instance == null)
        {
            LoadData();
            _Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Setters that only call SetInt or SetString reach disk here, when the app is paused.
    /// </summary>
    void OnApplicationPause(bool pauseState)
    {
        if (pauseState)
        {
            PlayerPrefs.Save();
        }
    }

    public int GetNumOfCharacter()
    {
        return _Int_NumOfCharacter;
    }

    #region Load Data
    /// <summary>
    /// This runs once, from Awake. Load_LanguageIndex may write a value back straight away when no
    /// language is stored.
    /// </summary>
    private void LoadData()
    {
        Load_Gold();
        Load_BestScore();
        Load_LanguageIndex();
        Load_SoundFlag();
        Load_AlarmFlag();

        Load_LastADCoin();
        Load_LastGift();

        Load_AllCharacterIndex();
        Load_LastCharacterIndex();

        Load_TutoFlag();
        Load_ReviewedVersion();
        Load_LastADContinue();
        Load_FaceBook();
    }

    private void Load_AllCharacterIndex()
    {
        _Arr_CharacterIndex = new bool[_Int_NumOfCharacter];

        for (int i = 0; i < _Int_NumOfCharacter; ++i)
        {
            LoadCharacterIndex(i);
        }
    }

    private void LoadCharacterIndex(int index)
    {
        // Character 0 is owned without any saved key.
        if (index == 0)
        {
            _Arr_CharacterIndex[index] = true;
        }
        else
        {
            // The key is the prefix followed by the index number. Any stored value other than 1,
            // including the default 0 for a missing key, means not owned.
            _Arr_CharacterIndex[index] = PlayerPrefs.GetInt(_KEY_CharacterIndex + index) == 1 ? true : false;
        }
    }

    private void Load_LastCharacterIndex()
    {
        _Int_LastCharacterIndex = PlayerPrefs.GetInt(_KEY_LastCharacterIndex, 0);
    }

    private void Load_Gold()
    {
        _Int_Gold = PlayerPrefs.GetInt(_KEY_Gold, 0);
    }

    private void Load_BestScore()
    {
        _Int_BestScore = PlayerPrefs.GetInt(_KEY_BestScore, 0);
    }

    private void Load_LanguageIndex()
    {
        // -1 means no stored choice. The system language then picks 0 for English, 1 for Korean
        // and 0 for anything else. SetLanguageIndex stores that result, so detection runs only
        // once.
        _Int_LanguageIndex = PlayerPrefs.GetInt(_KEY_Language, -1);
        if (_Int_LanguageIndex == -1)
        {
            SystemLanguage language = Application.systemLanguage;
            if (language == SystemLanguage.English)
            {
                SetLanguageIndex(0);
            }
            else if (language == SystemLanguage.Korean)
            {
                SetLanguageIndex(1);
            }
            else
            {
                SetLanguageIndex(0);
            }
        }
    }

    private void Load_SoundFlag()
    {
        // Sound and alarm default to on when no key exists, while the tutorial and Facebook flags
        // default to off.
        _Bool_SoundFlag = (PlayerPrefs.GetInt(_KEY_Sound, 1) == 1) ? true : false;
    }

    private void Load_AlarmFlag()
    {
        _Bool_AlarmFlag = (PlayerPrefs.GetInt(_KEY_Alarm, 1) == 1) ? true : false;
    }

    private void Load_LastADCoin()
    {
        _LastADCoin = DateTime.Parse(PlayerPrefs.GetString(_KEY_LastADCoin, "1970/01/01"), CultureInfo.InvariantCulture);
    }

    private void Load_LastGift()
    {
        _LastGift = DateTime.Parse(PlayerPrefs.GetString(_KEY_LastGift, "1970/01/01"), CultureInfo.InvariantCulture);
    }

    private void Load_TutoFlag()
    {
        _Bool_TutoFlag = (PlayerPrefs.GetInt(_KEY_TUTO, 0) == 1) ? true : false;
    }

    private void Load_LastADContinue()
    {
        _LastADContinue = DateTime.Parse(PlayerPrefs.GetString(_KEY_LASTCONTINUE, "1970/01/01"), CultureInfo.InvariantCulture);
    }

    private void Load_ReviewedVersion()
    {
        _Str_ReviedVersion = PlayerPrefs.GetString(_KEY_REIVEDVERSION, "0");
    }

    private void Load_FaceBook()
    {
        _Bool_FaceBook = PlayerPrefs.GetInt(_KEY_FACEBOOK, 0) == 1 ? true : false;
    }

    #endregion

    #region Save Datas

    private void Save_CharacterIndex(int index)
    {
        // Ownership is only ever written as 1 and saved at once; nothing writes 0 back.
        PlayerPrefs.SetInt(_KEY_CharacterIndex + index, 1);
        PlayerPrefs.Save();
    }

    private void Save_LastCharacterIndex()
    {
        PlayerPrefs.SetInt(_KEY_LastCharacterIndex, _Int_LastCharacterIndex);
    }

    private void Save_Gold()
    {
        PlayerPrefs.SetInt(_KEY_Gold, _Int_Gold);
    }

    private void Save_BestScore()
    {
        PlayerPrefs.SetInt(_KEY_BestScore, _Int_BestScore);
    }

    private void Save_LanguageIndex()
    {
        PlayerPrefs.SetInt(_KEY_Language, _Int_LanguageIndex);
    }

    private void SaveSoundFlag()
    {
        PlayerPrefs.SetInt(_KEY_Sound, _Bool_SoundFlag ? 1 : 0);
    }

    private void SaveAlarmFlag()
    {
        PlayerPrefs.SetInt(_KEY_Alarm, _Bool_AlarmFlag ? 1 : 0);
    }

    #endregion

    #region Public Save
    public void SaveLastADCoint()
    {
        // Stored in UTC with the invariant culture's format and read back with it, so a change of
        // the device's language or region does not change the format.
        _LastADCoin = System.DateTime.UtcNow;
        PlayerPrefs.SetString(_KEY_LastADCoin, _LastADCoin.ToString(CultureInfo.InvariantCulture));
        // Saved to disk immediately, unlike most of the setters.
        PlayerPrefs.Save();
    }

    public void SaveLastGift()
    {
        _LastGift = System.DateTime.UtcNow;
        PlayerPrefs.SetString(_KEY_LastGift, _LastGift.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    public void SaveTutoFlag()
    {
        _Bool_TutoFlag = true;
        PlayerPrefs.SetInt(_KEY_TUTO, 1);
    }

    public void SaveLastADContinue()
    {
        _LastADContinue = System.DateTime.UtcNow;
        PlayerPrefs.SetString(_KEY_LASTCONTINUE, _LastADContinue.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    public void SaveReviewedVersion()
    {
        // Records the running build's version string.
        _Str_ReviedVersion = Application.version;
        PlayerPrefs.SetString(_KEY_REIVEDVERSION, _Str_ReviedVersion);
    }

    public void SaveFaceBook() {
        PlayerPrefs.SetInt(_KEY_FACEBOOK, 1);
        _Bool_FaceBook = true;
    }

    #endregion

    #region Public Setter

    public void SetLastCharacterIndex(int value)
    {
        _Int_LastCharacterIndex = value;
        Save_LastCharacterIndex();
    }

    public void AddGold(int value)
    {
        _Int_Gold += value;
        Save_Gold();
    }

    /// <summary>
    /// When the balance is short, gold is left unchanged and false is returned. With 100 gold,
    /// SubGold(150) fails and SubGold(100) leaves 0.
    /// </summary>
    public bool SubGold(int value)
    {
        if (_Int_Gold >= value)
        {
            _Int_Gold -= value;
            Save_Gold();
            
            return true;
        }

        
        return false;
    }

    public void SetBestScore(int value)
    {
        // Only a strictly higher score is kept. With a best of 120, passing 120 does nothing and
        // passing 121 stores it.
        if (_Int_BestScore < value)
        {
            _Int_BestScore = value;
            Save_BestScore();
        }
    }

    public void SetLanguageIndex(int value)
    {
        // The modulo folds the index: 2 becomes 0 and 3 becomes 1. In C#, -3 % 2 is -1, which the
        // next load reads as no stored choice.
        _Int_LanguageIndex = value % 2;
        Save_LanguageIndex();
    }

    public void SetSoundFlag(bool value)
    {
        _Bool_SoundFlag = value;
        SaveSoundFlag();
    }

    public void SetAlarmFlag(bool value)
    {
        _Bool_AlarmFlag = value;
        SaveAlarmFlag();
    }

    public void SetOnCharacterIndex(int index)
    {
        // An index outside 0 to 31 throws before anything is saved.
        _Arr_CharacterIndex[index] = true;
        Save_CharacterIndex(index);
    }
    #endregion

    #region Public Getter

    public int GetLastCharacterIndex()
    {
        return _Int_LastCharacterIndex;
    }

    public int GetGold()
    {
        return _Int_Gold;
    }

    public int GetBestScore()
    {
        return _Int_BestScore;
    }

    public int GetLanguageIndex()
    {
        return _Int_LanguageIndex;
    }

    public bool GetSoundFlag()
    {
        return _Bool_SoundFlag;
    }

    public bool GetAlarmFlag()
    {
        return _Bool_AlarmFlag;
    }

    public System.DateTime GetLastFreeCoin()
    {
        return _LastADCoin;
    }

    public System.DateTime GetLastPresent()
    {
        return _LastGift;
    }

    public bool[] GetCharacterIndexArr()
    {
        // This returns the held array itself, so a caller's changes alter the ownership flags in
        // memory without saving them.
        return _Arr_CharacterIndex;
    }

    public bool GetChracterIsOwnedWithIndex(int index)
    {
        return _Arr_CharacterIndex[index];
    }

    public bool GetTutoFlag()
    {
        return _Bool_TutoFlag;
    }

    public System.DateTime GetLastADContineue()
    {
        return _LastADContinue;
    }

    public string GetReviewedVersion()
    {
        return _Str_ReviedVersion;
    }

    public bool GetFaceBookFlag() {
        return _Bool_FaceBook;
    }
    #endregion
}
