/*
 * Drives a player that always moves forward and turns from input. InitGame hides the player, finds
 * the managers on first use, stops any running coroutine and disables the animator. It then places
 * the player at the first house's door on the ground plane, with that house as target. StartGame
 * runs a per-frame loop that turns and moves only while the game state is Play. Entering a "Bell"
 * trigger makes that house the target and shows the ring button if the house is not empty; leaving
 * it clears the target.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    public int _Int_Index;

    public int _Int_ThemeIndex;

    public GameManager _GameManager;
    public InputManager _InputManager;
    public SoundManager _SoundManager;

    public Animator _Animator;
    public Rigidbody _Rigidbody;

    public float _Float_RotateSpeed;
    public float _Float_MoveSpeed;

    public NavMeshAgent _Agent;

    public ParticleSystem _Particle_Imotal;
    private House _TargetHouse;

    public AudioClip _Clip_Player;

    public void InitGame(House firstHouse)
    {
        gameObject.SetActive(false);

        if (_GameManager == null)
        {
            _GameManager = FindObjectOfType<GameManager>();
            _InputManager = FindObjectOfType<InputManager>();
            _SoundManager = FindObjectOfType<SoundManager>();
        }
        // Stops a Run loop from a previous game; otherwise a second StartGame would add another
        // loop and the player would move twice per frame.
        StopAllCoroutines();
        _Animator.enabled = false;

        Vector3 spawnPos = firstHouse._Tr_Door.position;
        // The height is flattened to 0 to match MoveFoward, which keeps the player on y = 0.
        spawnPos.y = 0;
        transform.position = spawnPos;
        transform.rotation = Quaternion.identity;

        _TargetHouse = firstHouse;

        gameObject.SetActive(true);
    }

    public void StartGame()
    {
        StartCoroutine(Run());
    }

    private IEnumerator Run()
    {
        while (true)
        {
            if (_GameManager.GetGameState() == GameState.Play)
            {
                Rotate();

                MoveFoward();
            }
            yield return null;
        }
    }

    private void Rotate()
    {
        int direction = _InputManager.GetDirection();
        // Direction 1 turns left, any other positive value turns right, and 0 or less keeps the
        // heading. With a speed of 90 and a deltaTime of 0.02, one frame turns 1.8 degrees.
        if (direction > 0)
        {
            float power;
            if (direction == 1)
            {
                power = (-_Float_RotateSpeed);
            }
            else
            {
                power = (_Float_RotateSpeed);
            }
            Quaternion rotation = transform.rotation;
            Vector3 eulerAngles = rotation.eulerAngles;
            eulerAngles.y += power * Time.deltaTime;
            rotation.eulerAngles = eulerAngles;
            transform.rotation = rotation;
        }
    }

    private void MoveFoward()
    {
        // The step scales with deltaTime, and its height is forced to 0 before being passed to the
        // Rigidbody.
        Vector3 target = transform.position + (transform.forward * _Float_MoveSpeed * Time.deltaTime);
        target.y = 0;
        _Rigidbody.MovePosition(target);
    }

    public void RingTargetHouse()
    {
        if (_TargetHouse != null)
        {
            _Animator.Play("Pose");
            _TargetHouse.Ring();
            _SoundManager.Play_Player();
        }
    }

    public void FirstRing()
    {
        if (_TargetHouse != null)
        {
            // FirstRing is the only place that re-enables the animator after InitGame disabled it.
            _Animator.enabled = true;
            _Animator.Play("Ring");
            _TargetHouse.Ring();
            _SoundManager.Play_Player();
        }
    }

    public void Imotal()
    {
        _Particle_Imotal.Play();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Bell"))
        {
            // The house is found from the bell collider's parents and becomes the ring target.
            _TargetHouse = col.GetComponentInParent<House>();

            if (!_TargetHouse.GetIsEmpty())
            {
                _InputManager.ShowRingButton();
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Bell"))
        {
            _InputManager.HideRingButton();
            // Clearing the target makes both ring methods do nothing until another bell is
            // entered.
            _TargetHouse = null;
        }
    }
}
