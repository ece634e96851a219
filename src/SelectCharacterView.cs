/*
 * Builds a horizontally scrolled character picker. Awake instantiates one model per character,
 * full-color if owned and gray otherwise, into a small pool of slot transforms shared by index
 * modulo pool size, then sizes the scroll content and jumps to the last chosen character.
 * OnChangeValue turns the content's scroll position into a current index, enlarges that slot and
 * repositions the pool around it. Select saves the index and loads scene 0, Buy hands unowned
 * characters above index 0 to the purchaser, and BuyComplete swaps in the full-color model.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectCharacterView : MonoBehaviour {

    public Purchaser _Purchaser;

    public LanguageControl _LangControl;
    public RectTransform _Rtr_Content;
    public RectTransform[] _Arr_SlotRtr;
    public Text _Text_CharacterName;

    public Button _Btn_Select;
    public Button _Btn_Buy;

    public float _Float_ScaleSize;
    public AudioSource _Audio_Button;

    /// <summary>
    /// Character i is parented to slot i modulo the pool length, so several characters share a slot
    /// and only those near the current one are active.
    /// </summary>
    private GameObject[] _Arr_Characters;

    private bool[] _Arr_IsOwnedCharacters;

    private float _Float_ScreenWidth;

    /// <summary>
    /// This is the content width per character: the reference width divided by the pool length
    /// minus four.
    /// </summary>
    private float _Float_SlotSize;

    private int _Int_CurrentIndex;
    private int _Int_NumOfCharacter;

	// Use this for initialization
	void Awake () {
        Init();
	}

    private void Init()
    {
        _Int_CurrentIndex = DataConrol.Instance.GetLastCharacterIndex();
        _Int_NumOfCharacter = DataConrol.Instance.GetNumOfCharacter();
        // A fixed reference width in UI units is used rather than the real screen width.
        _Float_ScreenWidth = 576;

        _Arr_Characters = new GameObject[_Int_NumOfCharacter];

        for (int i = 0; i < _Int_NumOfCharacter; i++)
        {
            if (DataConrol.Instance.GetChracterIsOwnedWithIndex(i))
            {
                _Arr_Characters[i] = Instantiate(AssetLoader.Instance.GetCharacterPrefabWithIndex(i));
            }
            else
            {
                _Arr_Characters[i] = Instantiate(AssetLoader.Instance.GetGrayCharacterPrefabWithIndex(i));
            }
            _Arr_Characters[i].transform.SetParent(_Arr_SlotRtr[i % _Arr_SlotRtr.Length]);
            _Arr_Characters[i].transform.localScale = new Vector3(100, 100, 100);
            _Arr_Characters[i].transform.localPosition = Vector3.zero;
            _Arr_Characters[i].SetActive(false);
        }

        // For example, 8 slots give a count of 4 and a slot size of 144. Ten characters then give
        // a width of 576 + 1440 - 72 = 1944, and current index 3 scrolls the content to x = -432.
        int count = _Arr_SlotRtr.Length - 4; 
       
        Vector2 size=_Rtr_Content.sizeDelta;
        _Float_SlotSize = _Float_ScreenWidth / count;
        size.x = _Float_ScreenWidth + _Float_SlotSize * _Int_NumOfCharacter - _Float_SlotSize / 2;
        _Rtr_Content.sizeDelta = size;
        _Rtr_Content.anchoredPosition = new Vector2( -_Float_SlotSize * _Int_CurrentIndex, _Rtr_Content.anchoredPosition.y);


        InitWithCurrentIndex();
        _Arr_SlotRtr[_Int_CurrentIndex % _Arr_SlotRtr.Length].localScale = new Vector3(1 + _Float_ScaleSize, 1 + _Float_ScaleSize, 1 + _Float_ScaleSize);
    }

     


    void InitWithCurrentIndex()
    {
        // Only as many characters as there are slots, from ceil(pool/2) before the current one, are
        // placed and shown, one per slot. For example, a pool of 8 gives -4 to +3.
        int countSide = Mathf.CeilToInt(_Arr_SlotRtr.Length/2f);
        int minIndex = _Int_CurrentIndex - countSide;
        int maxIndex = minIndex + _Arr_SlotRtr.Length - 1;
        int slotIndex;

        float offsetX = _Float_ScreenWidth / 2;
        for(int i = 0; i < _Arr_Characters.Length; i++)
        {
            if (i >= minIndex && i <= maxIndex)
            {
                if (i >= _Int_NumOfCharacter)
                {
                    break;
                }

                // A slot's x follows the character index, not the slot index, so reused slots move
                // along the content; the current character is also pulled forward to z -100.
                slotIndex = (i % _Arr_SlotRtr.Length);
                if (i == _Int_CurrentIndex)
                {
                    _Arr_SlotRtr[slotIndex].anchoredPosition3D = new Vector3(offsetX + _Float_SlotSize * i, 0, -100);
                }
                else
                {
                    _Arr_SlotRtr[slotIndex].anchoredPosition3D = new Vector3(offsetX + _Float_SlotSize * i, 0, 0);
                }

                _Arr_Characters[i].SetActive(true);
            }
            else
            {
                _Arr_Characters[i].SetActive(false);
            }
        }

        if (DataConrol.Instance.GetChracterIsOwnedWithIndex(_Int_CurrentIndex))
        {
            _Btn_Select.gameObject.SetActive(true);
            _Btn_Buy.gameObject.SetActive(false);
        }
        else
        {
            _Btn_Select.gameObject.SetActive(false);
            _Btn_Buy.gameObject.SetActive(true);
        }

        // The localized name key is "Character_" followed by the index.
        _Text_CharacterName.text = _LangControl.getCurrentLanguageText("Character_"+_Int_CurrentIndex);
    }

    public void OnChangeValue()
    {
        // The int cast truncates toward zero. With a slot size of 144 and x = -400, (400 + 72) /
        // 144 = 3.27, which gives index 3; the result is then clamped to the valid character
        // range.
        int index = (int)(-(_Rtr_Content.anchoredPosition.x - _Float_SlotSize / 2) / _Float_SlotSize);

        if (index < 0)
        {
            index = 0;
        }
        else if (index > _Int_NumOfCharacter - 1)
        {
            index = _Int_NumOfCharacter - 1;
        }

        if (index != _Int_CurrentIndex)
        {
            ScaleAnim(index, _Int_CurrentIndex);
            _Int_CurrentIndex = index;
            InitWithCurrentIndex();
        }
      
    }

    /// <summary>
    /// The scale is set at once with no animation; the new slot is enlarged and the old one is
    /// reset to unit scale.
    /// </summary>
    void ScaleAnim(int upIndex, int downIndex)
    {
        RectTransform up = _Arr_SlotRtr[upIndex % _Arr_SlotRtr.Length];
        RectTransform down = _Arr_SlotRtr[downIndex % _Arr_SlotRtr.Length];

        up.localScale = new Vector3(1+_Float_ScaleSize, 1 + _Float_ScaleSize, 1 + _Float_ScaleSize);
        down.localScale = Vector3.one;
    }

    public void OnClickedBtn_Select()
    {
        _Audio_Button.Play();
        DataConrol.Instance.SetLastCharacterIndex(_Int_CurrentIndex);
        PlayerPrefs.Save();
        SceneManager.LoadScene(0);

    }

    /// <summary>
    /// Character 0 is never bought here, and the product index is the character index minus one, so
    /// character 3 buys product 2.
    /// </summary>
    public void OnClickedBtn_Buy()
    {
        if (!DataConrol.Instance.GetChracterIsOwnedWithIndex(_Int_CurrentIndex))
        {
            if (_Int_CurrentIndex > 0)
            {
                _Audio_Button.Play();
                _Purchaser.BuyNonConsumable(_Int_CurrentIndex-1);
            }
        }
    }

    /// <summary>
    /// Ownership is stored, then the gray model is replaced by the full-color one with the same
    /// parenting and scale as Init, and the buttons are swapped.
    /// </summary>
    public void BuyComplete(int index)
    {
        _Int_CurrentIndex = index;
        DataConrol.Instance.SetOnCharacterIndex(_Int_CurrentIndex);

        Destroy(_Arr_Characters[_Int_CurrentIndex]);

        _Arr_Characters[_Int_CurrentIndex] = Instantiate(AssetLoader.Instance.GetCharacterPrefabWithIndex(_Int_CurrentIndex));
        _Arr_Characters[_Int_CurrentIndex].transform.SetParent(_Arr_SlotRtr[_Int_CurrentIndex % _Arr_SlotRtr.Length]);
        _Arr_Characters[_Int_CurrentIndex].transform.localScale = new Vector3(100, 100, 100);
        _Arr_Characters[_Int_CurrentIndex].transform.localPosition = Vector3.zero;
        _Btn_Buy.gameObject.SetActive(false);
        _Btn_Select.gameObject.SetActive(true);
    }

   
}
