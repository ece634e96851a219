/*
 * A pickup placed on a fixed grid of rows and columns. ShowWithTypeAndIndex stores a position type
 * and index, computes the world position from them, makes the coin collectable and plays its Spawn
 * animation. When the player touches a collectable coin, it reports its value to the GameManager,
 * plays the coin sound and the Hide animation, and stops accepting hits. Hide turns the object
 * off. Init must run first so the GameManager reference exists.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
    public GameManager _GameManager;
    public Animator _Animator;

    public int _value = 1;
    private int _Int_PosType;
    private int _Int_PosIndex;
    /// <summary>
    /// _IsActive controls pickup separately from the GameObject's active state, so the coin can
    /// stay visible while its Hide animation plays without being counted twice.
    /// </summary>
    private bool _IsActive = false;

    public void Init()
    {
        if (_GameManager == null)
        {
            _GameManager = FindObjectOfType<GameManager>();
        }
        Hide();
    }

    public void ShowWithTypeAndIndex(int postype, int posindex)
    {
        _Int_PosType = postype;
        _Int_PosIndex = posindex;
        SetPosition();
        Active();
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        _Animator.SetTrigger("Spawn");
    }

    public void Active()
    {
        _IsActive = true;
    }

    public void Hide()
    {
        _IsActive = false;
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider col)
    {
        if(_IsActive && col.CompareTag("Player"))
        {
            _GameManager.GetCoin(_value);

            _GameManager._SoundManager.Play_GetCoin();
            _Animator.Play("Hide");
            _IsActive = false;
        }
    }

    public int GetPosType()
    {
        return _Int_PosType;
    }

    public int GetPosIndex()
    {
        return _Int_PosIndex;
    }

    private void SetPosition()
    {
        Vector3 pos;
        /// 0 : Horizontal Left
        /// 1 : Horizontal Right
        /// 2 : Vertical First 
        /// 3 : Vertical Second
        /// 4 : Vertical Third
        /// 5 : Vertical Fourth
        /// 6 : Vertical Fifth
        /// 7 : Vertical Sixth
        /// 8 : Vertical Seventh
        if (_Int_PosType == 0)
        {
            // Types 0 and 1 are columns at x = -17 and x = 17, with z stepping down 1.7 from 17,
            // so index 2 gives z = 13.6. Types 2 to 7 are rows with x stepping up 1.5 from -15, so
            // index 4 gives x = -9. Any other type, including 8, falls to the z = -17 row.
            pos = new Vector3(-17.0f, 0.0f, 17.0f - 1.7f * _Int_PosIndex);
        }
        else if (_Int_PosType == 1)
        {
            pos = new Vector3(17.0f, 0.0f, 17.0f - 1.7f * _Int_PosIndex);
        }
        else if (_Int_PosType == 2)
        {
            pos = new Vector3(-15.0f + 1.5f * _Int_PosIndex, 0.0f, 17.0f);
        }
        else if (_Int_PosType == 3)
        {
            pos = new Vector3(-15.0f + 1.5f * _Int_PosIndex, 0.0f, 11.5f);
        }
        else if (_Int_PosType == 4)
        {
            pos = new Vector3(-15.0f + 1.5f * _Int_PosIndex, 0.0f, 6.5f);
        }
        else if (_Int_PosType == 5)
        {
            pos = new Vector3(-15.0f + 1.5f * _Int_PosIndex, 0.0f, 0.0f);
        }
        else if (_Int_PosType == 6)
        {
            pos = new Vector3(-15.0f + 1.5f * _Int_PosIndex, 0.0f, -6.5f);
        }
        else if (_Int_PosType == 7)
        {
            pos = new Vector3(-15.0f + 1.5f * _Int_PosIndex, 0.0f, -11.5f);
        }
        else
        {
            pos = new Vector3(-15.0f + 1.5f * _Int_PosIndex, 0.0f, -17.0f);
        }
        transform.position = pos;
    }
}
