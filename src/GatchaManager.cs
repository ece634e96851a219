/*
 * Rolls a random character when the scene starts, spawns its prefab inside a UI holder, and shows
 * its localized name and whether it is already owned. A buy press spends _Int_Price gold through
 * DataConrol; only when SubGold returns true is the character recorded as owned and last-selected,
 * the buttons hidden and the reveal animation played. During the animation, each PlayParticles
 * call slows the character animator by 0.7. EndGatchaAnim then restores normal speed and offers
 * Play and ReBuy. ReBuy repeats the roll and the purchase on the same screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GatchaManager : MonoBehaviour
{
    public int _Int_Price;

    public LanguageControl _LanguageControl;

    public Animation _Animation;
    public Animator _Animator_Character;

    public RectTransform _Rtr_Character;

    public GameObject _Go_Character;
    public GameObject _Go_House;

    public ParticleSystem[] _Arr_Particle;

    public AudioSource _Audio_Trumpet;
    public AudioSource _Audio_Button;
    public AudioSource _Audio_Door;

    public Button _Btn_Buy;
    public Button _Btn_ReBuy;
    public Button _Btn_Play;

    public Text _Text_CharacterName;
    public Text _Text_IsNewCharacter;
    public Text _Text_Gold;

    int _Int_SelectedIndex;

    private void Awake()
    {
        _LanguageControl.GetAllLanguage();

        InitCharacterList();
        SetGoldText();
    }

    private void InitCharacterList()
    {
        // Unity's integer Random.Range excludes its upper bound, so with 5 characters the roll is
        // 1 to 4 and index 0 is never drawn.
        _Int_SelectedIndex = Random.Range(1, DataConrol.Instance.GetNumOfCharacter());

        _Go_Character = Instantiate(AssetLoader.Instance.GetCharacterPrefabWithIndex(_Int_SelectedIndex));
        _Go_Character.transform.SetParent(_Rtr_Character);

        _Go_Character.transform.localScale = new Vector3(110, 110, 110);
        _Go_Character.transform.localPosition = Vector3.zero;
        _Go_Character.SetActive(true);

        _Animator_Character = _Go_Character.GetComponent<Animator>();
        // Each SpeedDown subtracts 0.7 from this starting speed, so after three calls it is 4.5;
        // EndGatchaAnim resets it to 1.0.
        _Animator_Character.speed = 6.6f;


        // The lookup key is built from the index, for example "Character_3".
        _Text_CharacterName.text = _LanguageControl.getCurrentLanguageText("Character_" + _Int_SelectedIndex);
        // Ownership is checked before Buy records the character, so the label reflects the state
        // from before this purchase.
        if (DataConrol.Instance.GetChracterIsOwnedWithIndex(_Int_SelectedIndex))
        {
            _Text_IsNewCharacter.text = _LanguageControl.getCurrentLanguageText("NotNewCharacter");
        }
        else
        {
            _Text_IsNewCharacter.text = _LanguageControl.getCurrentLanguageText("NewCharacter");
        }

        _Btn_Play.gameObject.SetActive(false);
        _Btn_ReBuy.gameObject.SetActive(false);
    }

    private void Buy()
    {
        DataConrol.Instance.SetOnCharacterIndex(_Int_SelectedIndex);
        DataConrol.Instance.SetLastCharacterIndex(_Int_SelectedIndex);

        _Btn_Buy.gameObject.SetActive(false);
        _Btn_Play.gameObject.SetActive(false);
        _Btn_ReBuy.gameObject.SetActive(false);

        _Animation.Play();
        // Refreshed here because SubGold has just lowered the balance.
        SetGoldText();
    }

    private void SetGoldText()
    {
        _Text_Gold.text = DataConrol.Instance.GetGold().ToString();
    }

    public void PlayParticles()
    {
        SpeedDown();

        _Go_House.SetActive(false);
        for (int i = 0; i < _Arr_Particle.Length; i++)
        {
            _Arr_Particle[i].Clear();
            _Arr_Particle[i].Play();
        }
    }

    public void OnClickedBtn_Buy()
    {
        _Audio_Button.Play();
        if (DataConrol.Instance.SubGold(_Int_Price))
        {
            Buy();
        }
    }

    public void OnClickedBtn_ReBuy()
    {
        _Audio_Button.Play();
        if (DataConrol.Instance.SubGold(_Int_Price))
        {
            // The old instance must be destroyed first, because InitCharacterList overwrites
            // _Go_Character and would otherwise leave the previous model under the holder.
            Destroy(_Go_Character);
            InitCharacterList();
            Buy();
        }
    }

    public void OnClickedBtn_Play()
    {
        _Audio_Button.Play();
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    public void SpeedDown()
    {
        _Animator_Character.speed -= 0.7f;
    }


    public void EndGatchaAnim()
    {
        _Animator_Character.speed = 1.0f;
        _Btn_Play.gameObject.SetActive(true);
        _Btn_ReBuy.gameObject.SetActive(true);
    }

    public void PlayTrumpetSound()
    {
        _Audio_Trumpet.Play();
    }

    public void PlayDoorSound()
    {
        _Audio_Door.Play();
    }
}
