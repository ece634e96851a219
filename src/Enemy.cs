/*
 * A house owner enemy. When shown, it slides from its house's spot to the door over
 * _Float_DoorTime and then chases the player on the NavMesh. EndMove stops the chase, closes the
 * house door and sends it back inside. InitWithHouse must run first: it caches the GameManager,
 * the player and the house's door and spot, then resets and hides the object. Touching the player
 * calls GameOver with 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(NavMeshAgent))]
public class Enemy : MonoBehaviour {
    public NavMeshAgent pathfinder;
    private GameManager _GameManager;
    Transform target;
    public Transform _Tr_Spot;
    public Transform _Tr_Door;
    public CapsuleCollider _Collider;

    public float _Float_DoorTime;
    public float refreshRate = .25f;

    private House _House;
    private Coroutine _UpdatePathRoutine;

    public void InitWithHouse(House house)
    {
        // Init
        if (_GameManager == null)
        {
            _GameManager = FindObjectOfType<GameManager>();
        }
        if(target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }

        _House = house;
        _Tr_Door = _House._Tr_Door;
        _Tr_Spot = _House._Tr_Spot;
        Reset();
        gameObject.SetActive(false);
    }

    public void Show()
    {
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }

        // The agent and collider stay off during the door walk, so the agent does not override the
        // scripted slide and the player cannot trigger a catch early.
        pathfinder.enabled = false;
        _Collider.enabled = false;
        transform.localPosition = _Tr_Spot.localPosition;
        gameObject.SetActive(true);
        _GameManager._SoundManager.Play_Owner();
        StartCoroutine(MoveToDoor());
    }

    IEnumerator MoveToDoor()
    {
        float timeCount = 0.0f;
        while(timeCount < _Float_DoorTime)
        {
            timeCount += Time.deltaTime;
            // The fraction is timeCount / _Float_DoorTime. With a door time of 1 at 60 fps it
            // reaches about 0.5 after 30 frames, and Lerp clamps the final overshoot to the door.
            transform.localPosition = Vector3.Lerp(_Tr_Spot.localPosition, _Tr_Door.localPosition, timeCount / _Float_DoorTime);

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        Move();
    }

    public void Move()
    {
        pathfinder.enabled = true;
        _Collider.enabled = true;
        _UpdatePathRoutine = StartCoroutine(UpdatePath());
    }

    IEnumerator UpdatePath()
    {
        while (true)
        {
            // Y is set to 0 so the destination lies on the ground plane. The path is recomputed
            // every refreshRate seconds, 0.25 by default, rather than every frame.
            Vector3 targetPosition = new Vector3(target.position.x, 0, target.position.z);
            pathfinder.SetDestination(targetPosition);
            yield return new WaitForSeconds(refreshRate);
        }
    }

    public void EndMove()
    {
        // Only the path coroutine is stopped by its handle, so the Hide started next is not cut
        // off.
        if (_UpdatePathRoutine != null)
        {
            StopCoroutine(_UpdatePathRoutine);
            _UpdatePathRoutine = null;
        }
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        pathfinder.enabled = false;
        _Collider.enabled = false;

        yield return new WaitForSeconds(0.5f);

        _House.CloseDoor();
        transform.Rotate(new Vector3(0, 180, 0));
        transform.localPosition = _Tr_Spot.localPosition;
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        StopAllCoroutines();
        transform.Rotate(new Vector3(0, 180, 0));
        transform.localPosition = _Tr_Spot.localPosition;
        gameObject.SetActive(false);
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            _GameManager.GameOver(0);
        }
    }
}
