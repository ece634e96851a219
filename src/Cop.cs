/*
 * A NavMeshAgent enemy that moves through a cycle of coroutines. Run patrols back and forth
 * between two points around the start position. Trace chases the player for a limited time.
 * BackToOrigin heads home and then restarts Run unless the player is in range again. InitWithIndex
 * must come before Show: it records the start pose, finds the GameManager and player, swaps in the
 * model for the index and deactivates the object. Movement halts while the game state is not Play,
 * and touching the player calls GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Cop : MonoBehaviour {
    public GameManager _GameManager;

    public Transform _Tr_Graphics;
    public GameObject _Go_Graphics;
    public NavMeshAgent _Agent;
    public CapsuleCollider _Col;
    public bool _IsMove_X;
  

    public float _Float_TraceSpeed;
    public float _Float_RomingSpeed;
    public float _Float_RomingDistance;

    public float _Float_Range;
    public float _Float_MaxTraceTime;
    public float _Float_RefreshRate;

    private Vector3 _OriginPos;
    private Quaternion _Originquat;
    private Transform _Tr_Target;
    [HideInInspector]
    public int _Int_Index = -1;

    public void InitWithIndex(int index)
    {
        // Stopping coroutines first ends any Run, Trace or BackToOrigin chain left over from an
        // earlier round before the cop is reset.
        StopAllCoroutines();
        // Init
        if (_Tr_Target == null)
        {
            // This runs on the first call only, so the start pose captured here is the one every
            // later call restores, rather than wherever the cop ended up.
            _Int_Index = -1;
            _OriginPos = transform.position;
            _Originquat = transform.rotation;
            _GameManager = FindObjectOfType<GameManager>();
            _Tr_Target = FindObjectOfType<Player>().GetComponent<Transform>();
            
        }
        StopAllCoroutines();
        // The model is rebuilt only when the index changes, and the old one is destroyed; a repeat
        // call with the same index keeps the current graphics.
        if (_Int_Index != index)
        {
            if (_Go_Graphics != null)
            {
                Destroy(_Go_Graphics);
            }
            _Go_Graphics = Instantiate(AssetLoader.Instance.GetCopPrefabWitnIndex(index));
            _Go_Graphics.transform.SetParent(_Tr_Graphics);
            _Go_Graphics.transform.localPosition = Vector3.zero;
            _Int_Index = index;
        }
        transform.position = _OriginPos;
        transform.rotation = _Originquat;
        gameObject.SetActive(false);
    }

    public void Show()
    {
        if (gameObject.activeInHierarchy == false)
        {
            gameObject.SetActive(true);
        }
        _Col.enabled = false;
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        Vector3 spot_0 = _OriginPos;
        Vector3 spot_1 = _OriginPos;
        bool isSpot0 = true;

        // Show disables the collider, so this waits half a second before enabling it, giving a
        // grace period after spawning. When Run is restarted by BackToOrigin, the collider is
        // already on and the wait is skipped.
        if(_Col.enabled == false)
        {
            yield return new WaitForSeconds(0.5f);
            _Col.enabled = true;

        }

        if (_IsMove_X)
        {
            spot_0.x -= _Float_RomingDistance;
            spot_1.x += _Float_RomingDistance;
        }
        else
        {
            spot_0.z -= _Float_RomingDistance;
            spot_1.z += _Float_RomingDistance;
        }

        _Agent.speed = _Float_RomingSpeed;
        _Agent.SetDestination(spot_0);

        while (true)
        {
            if (_GameManager.GetGameState() == GameState.Play)
            {
                // _Float_Range is compared with a squared distance, so a value of 25 starts a
                // chase at 5 units.
                if ((_Tr_Target.position - transform.position).sqrMagnitude <= _Float_Range)
                {
                    StartCoroutine(Trace());
                    break;
                }
                else
                {
                    // A remaining distance under 0.01 means the current waypoint was reached, so
                    // the destination switches to the other spot.
                    if(_Agent.remainingDistance < 0.01f)
                    {
                        if (isSpot0)
                        {
                            _Agent.SetDestination(spot_1);
                            isSpot0 = false;
                        }
                        else
                        {
                            _Agent.SetDestination(spot_0);
                            isSpot0 = true;
                        }
                    }
                }
            }
            else
            {
                // Outside Play the agent is stopped by targeting its own position. The loop keeps
                // running, so the patrol continues once the state returns to Play.
                if(_Agent.remainingDistance > 0.1f)
                {
                    _Agent.SetDestination(transform.position);
                }
            }
            yield return null;
        }
    }

    IEnumerator Trace()
    {
        _Agent.speed = _Float_TraceSpeed;

        float timeCount = 0;

        _GameManager._SoundManager.Play_PoliceRadio();
        while (timeCount < _Float_MaxTraceTime)
        {
            if (_GameManager.GetGameState() == GameState.Play)
            {
                Vector3 targetPosition = new Vector3(_Tr_Target.position.x, 0, _Tr_Target.position.z);
                _Agent.SetDestination(targetPosition);

                // timeCount grows by one refresh interval per path update, and only while playing.
                // With a MaxTraceTime of 5 and a rate of 0.5, the path is set ten times before the
                // cop gives up.
                timeCount += _Float_RefreshRate;
                yield return new WaitForSeconds(_Float_RefreshRate);
            }
            else
            {
                _Agent.SetDestination(transform.position);
                yield return null;
            }
        }


        yield return new WaitForSeconds(0.5f);
        StartCoroutine(BackToOrigin());
    }

    IEnumerator BackToOrigin()
    {
        bool isTrace = false;

        _Agent.speed = _Float_TraceSpeed;
        _Agent.SetDestination(_OriginPos);
        while (_Agent.remainingDistance < 0.01f)
        {
            if ((_Tr_Target.position - transform.position).sqrMagnitude <= _Float_Range)
            {
                StartCoroutine(Trace());
                isTrace = true;
                break;
            }
            yield return null;
        }
         

        // isTrace keeps Run from starting alongside a chase that was already begun inside the
        // loop.
        if (!isTrace)
        {
            StartCoroutine(Run());
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // Passes 1 here, where Enemy passes 0.
            _GameManager.GameOver(1);
        }
    }
}
