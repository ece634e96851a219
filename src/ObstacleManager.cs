/*
 * Prepares a level's obstacles from a theme index and reveals them in stages.
 * InitObstaclesWithIndex resets sections first, then cops, barricades, cars, the helicopter, the
 * aim and the snipers with that index, and then coins and the UFO. It stores the index so that
 * barricades and the helicopter are only re-instantiated when the index changes. InitWithDifLevel
 * reveals one group per difficulty step from 1 to 5. SpawnCoin places a free coin at a random slot
 * that no active coin occupies. HideAllOwner resets every house enemy that is currently active.
 */
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    public Section[] _Arr_Section;
    public Cop[] _Arr_Cops;
    public Car[] _Arr_Cars;

    public Transform _Tr_Barricades;
    [HideInInspector]
    public GameObject[] _Arr_Barricades;

    public Sniper[] _Arr_Snipers;

    public Helicopter _Helicopter;

    public Aim _Aim;

    public Coin[] _Arr_Coin;

    public UFO _Ufo;

    /// <summary>
    /// Starts at -1 so the first InitObstaclesWithIndex call always builds new barricades and a new
    /// helicopter.
    /// </summary>
    int _Int_LastIndex = -1;

    public void InitObstaclesWithIndex(int index)
    {
        // Sections are set up before the steps that read barricade and sniper spots from them.
        InitSection(index);

        InitCops(index);
        InitBarricades(index);
        InitCars(index);
        InitHelicopter(index);
        InitAim(index);
        InitSniper(index);

        InitCoins();

        InitUFO();

        _Int_LastIndex = index;
    }

    public void InitWithDifLevel(int difLevel)
    {
        // Any value outside 1 to 5 reveals nothing.
        if (difLevel == 1)
        {
            ShowCops();
        }
        else if (difLevel == 2)
        {
            ShowBarricade();
        }
        else if (difLevel == 3)
        {
            ShowCars();
        }
        else if (difLevel == 4)
        {
            ShowHelicopter();
        }
        else if (difLevel == 5)
        {
            ShowAim();
            ShowSnipers();
        }
    }

    private void InitSection(int index)
    {
        for (int i = 0; i < _Arr_Section.Length; i++)
        {
            _Arr_Section[i].InitWithIndex(index);
        }
    }

    private void InitCops(int index)
    {
        for (int i = 0; i < _Arr_Cops.Length; i++)
        {
            _Arr_Cops[i].InitWithIndex(index);
        }
    }

    private void InitBarricades(int index)
    {
        if (_Int_LastIndex != index)
        {
            for (int i = 0; i < _Arr_Barricades.Length; i++)
            {
                Destroy(_Arr_Barricades[i]);
            }
            // There is a fixed count of four barricades, and barricade i sits at section i's spot,
            // so at least four sections are expected.
            _Arr_Barricades = new GameObject[4];
            for (int i = 0; i < _Arr_Barricades.Length; i++)
            {
                _Arr_Barricades[i] = Instantiate(AssetLoader.Instance.GetBarricadeWithIndex(index));
                _Arr_Barricades[i].transform.SetParent(_Tr_Barricades);
                _Arr_Barricades[i].transform.position = _Arr_Section[i].GetBarricadeSpot();
                _Arr_Barricades[i].SetActive(false);
            }
        }
        else
        {
            // With an unchanged index, the existing objects are only moved back to their spots and
            // hidden.
            for (int i = 0; i < _Arr_Barricades.Length; i++)
            {
                _Arr_Barricades[i].transform.position = _Arr_Section[i].GetBarricadeSpot();
                _Arr_Barricades[i].SetActive(false);
            }
        }
    }

    private void InitCars(int index)
    {
        // The start spot is 0 to 3, and each following car moves two spots on modulo 4, so the
        // cars alternate between two opposite spots. Starting at 1 gives 1, 3, 1, 3.
        int spotIndex = Random.Range(0, 4);

        for (int i = 0; i < _Arr_Cars.Length; i++)
        {
            _Arr_Cars[i].InitWithIndexAndSpotIndex(index, spotIndex);
            spotIndex = (spotIndex + 2) % 4;
        }
    }

    private void InitHelicopter(int index)
    {
        // A new helicopter is made only when the index changes or none exists; either way it is
        // reset to the origin and hidden.
        if (_Int_LastIndex != index || _Helicopter == null)
        {
            if (_Helicopter != null)
            {
                Destroy(_Helicopter.gameObject);
            }

            GameObject helicopter = Instantiate(AssetLoader.Instance.GetHelicopterPrefabWithIndex(index));
            _Helicopter = helicopter.GetComponent<Helicopter>();
            _Helicopter.transform.SetParent(transform);
        }
        // Whether new or reused, the helicopter waits at the origin, hidden until ShowHelicopter.
        _Helicopter.transform.position = Vector3.zero;
        _Helicopter.gameObject.SetActive(false);
    }

    private void InitAim(int index)
    {
        _Aim.InitWithIndex(index);
    }

    private void InitSniper(int index)
    {
        for (int i = 0; i < _Arr_Snipers.Length; i++)
        {
            // Sniper i takes section i's sniper spot, so there must be at least as many sections
            // as snipers.
            _Arr_Snipers[i].InitWithIndex(index, _Arr_Section[i].GetSniperSpot());
        }
    }

    private void InitCoins()
    {
        for (int i = 0; i < _Arr_Coin.Length; i++)
        {
            _Arr_Coin[i].Init();
        }
    }

    private void InitUFO()
    {
        _Ufo.Init();
    }

    public void ShowCops()
    {
        for (int i = 0; i < _Arr_Cops.Length; i++)
        {
            _Arr_Cops[i].Show();
        }
    }

    public void ShowBarricade()
    {
        for (int i = 0; i < _Arr_Barricades.Length; i++)
        {
            _Arr_Barricades[i].SetActive(true);
        }
    }

    public void ShowCars()
    {
        for (int i = 0; i < _Arr_Cars.Length; i++)
        {
            _Arr_Cars[i].Show();
        }
    }

    public void ShowHelicopter()
    {
        if (_Helicopter == null)
        {
            // If the helicopter was destroyed, it is rebuilt with the last level index before
            // being shown.
            InitHelicopter(_Int_LastIndex);
        }
        _Helicopter.Show();
    }

    public void ShowAim()
    {
        _Aim.Show();
    }

    public void ShowSnipers()
    {
        for (int i = 0; i < _Arr_Snipers.Length; i++)
        {
            _Arr_Snipers[i].Show();
        }
    }

    public bool SpawnCoin()
    {
        // Finds the first inactive coin. If every coin is active, nothing spawns and false is
        // returned.
        int index = -1;
        for (int i = 0; i < _Arr_Coin.Length; i++)
        {
            if (!_Arr_Coin[i].isActiveAndEnabled)
            {
                index = i;
                break;
            }
        }

        if (index > -1)
        {
            // The type is 0 to 8 and the position is 0 to 9, giving 90 pairs. The pair is
            // re-rolled until no active coin holds it.
            int type = Random.Range(0, 9);
            int posIndex = Random.Range(0, 10);

            while (CheckDupCoinSpawnPos(type, posIndex))
            {
                type = Random.Range(0, 9);
                posIndex = Random.Range(0, 10);
            }

            _Arr_Coin[index].ShowWithTypeAndIndex(type, posIndex);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ShowUFO()
    {
        _Ufo.Show();
    }

    public House GetFirstHouse()
    {
        // Chooses a random section and lets it pick one of its houses.
        return _Arr_Section[Random.Range(0, _Arr_Section.Length)].GetRandomHouse();
    }

    /// <summary>
    /// Only active coins count as occupying a type and position pair.
    /// </summary>
    public bool CheckDupCoinSpawnPos(int type, int index)
    {
        for (int i = 0; i < _Arr_Coin.Length; i++)
        {
            Coin tempCoin = _Arr_Coin[i];
            if (tempCoin.isActiveAndEnabled)
            {
                if (tempCoin.GetPosType() == type && tempCoin.GetPosIndex() == index)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void HideAllOwner()
    {
        for (int i = 0; i < _Arr_Section.Length; i++)
        {
            Section tempSection = _Arr_Section[i];

            for (int j = 0; j < tempSection._Arr_Block.Length; j++)
            {
                Block tempBlock = tempSection._Arr_Block[j];

                for (int k = 0; k < tempBlock._Arr_House.Length; k++)
                {
                    // Only houses whose enemy is active in the hierarchy are reset.
                    if (tempBlock._Arr_House[k]._Enemy.gameObject.activeInHierarchy)
                    {
                        tempBlock._Arr_House[k].ResetEnemy();
                    }
                }
            }
        }
    }
}
