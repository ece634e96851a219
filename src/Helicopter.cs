/*
 * Moves a helicopter hazard around a fixed zigzag of waypoints while the game is in Play, ending
 * the run on contact with the player. Show picks a random start waypoint and starts Roaming, which
 * for each next waypoint first turns toward it, then flies straight to it and snaps there. Both
 * phases halt while the game state is not Play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Helicopter : MonoBehaviour {
    public GameManager _GameManager;

	public Rigidbody _Rigidbody;
	public BoxCollider _Col;
	public Vector3 _Pos_Start;

	public int _Int_NumOfPath;
	public float _Float_Distance_x;
	public float _Float_Distance_z;
	public float _Float_MoveSpeed;
    public float _Float_RotateTime;

	private int _Int_CurrentPath;

	private void Awake() {
        _GameManager = FindObjectOfType<GameManager>();
	}

	public void Show() {
		// Starts at a random waypoint; the collider stays off until the first flight leg so the
		// spawn turn cannot hit the player.
		_Int_CurrentPath = Random.Range(0, _Int_NumOfPath);
		transform.position = GetPosWithIndex(_Int_CurrentPath);
		
        gameObject.SetActive(true);

		_Col.enabled = false;
		_GameManager._SoundManager.Play_Helicopter(transform);
		
		StartCoroutine(Roaming());
    }

	IEnumerator Roaming() {
        Vector3 direction = Vector3.forward;
		while (true) {
			_Int_CurrentPath = (_Int_CurrentPath +1)% _Int_NumOfPath;
			Vector3 des = GetPosWithIndex(_Int_CurrentPath);

            // RotateTime Set
            float time = 0;
            // The per-frame step is fixed from the frame time when the turn begins, so the turn
            // lasts about _Float_RotateTime seconds only at a steady frame rate.
            float timeFactor = Time.deltaTime / _Float_RotateTime;

            Quaternion quat = Quaternion.LookRotation((des - transform.position).normalized);
            Quaternion quatOri = transform.rotation;

            while (time < 1)
            {

                if (_GameManager.GetGameState() == GameState.Play)
                {
                    _Rigidbody.MoveRotation(Quaternion.Slerp(quatOri, quat, time));
                    time += timeFactor;
                }
                yield return null;
            }
            _Rigidbody.MoveRotation(quat);

            // Move
            time = 0;
            // Flies along local forward, which faces the waypoint after the turn, adding distance
            // travelled until it matches the straight-line gap, then snaps onto the waypoint to
            // remove overshoot.
            timeFactor = (des - transform.position).magnitude;
            if (!_Col.enabled)
                _Col.enabled = true;
            while (time < timeFactor){
                if (_GameManager.GetGameState() == GameState.Play)
                {
                    transform.Translate(direction * _Float_MoveSpeed * Time.deltaTime);
                    time += _Float_MoveSpeed * Time.deltaTime;
                }
                yield return null;
            }
            _Rigidbody.MovePosition(des);
		}
	}

	/// <summary>
	/// Waypoints step in x by one spacing every two indices and flip z in a +,+,-,- pattern: index
	/// 0 is at start x with negative z, 1 at start x positive, 2 one spacing back positive, 3 one
	/// spacing back negative.
	/// </summary>
	Vector3 GetPosWithIndex(int index) {
		int i = index % 4;
		Vector3 tmpPos = _Pos_Start;
		tmpPos.x -= index / 2 * _Float_Distance_x;
		tmpPos.z = (i>0 && i<3) ? _Pos_Start.z + _Float_Distance_z : -(_Pos_Start.z + _Float_Distance_z);
		return tmpPos;
	}

	private void OnTriggerEnter(Collider col) {
		if (col.CompareTag("Player")) {
            // Code 3 is the one EndGame turns into the helicopter achievement.
            _GameManager.GameOver(3);
        }
    }
}
