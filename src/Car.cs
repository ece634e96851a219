/*
 * Drives a chasing car on a NavMesh. It first waits inactive at one of four corner spots, then,
 * once shown, circles those spots until the player leaves the central square, chases the player,
 * and heads back to its spot when the player returns. The behaviour is a chain of coroutines:
 * Roaming, Trace and ComeBack each start the next one just before they end. Movement and range
 * checks only advance while the game state is Play, and touching the player ends the game.
 */
using UnityEngine;

using System.Collections;

public class Car : MonoBehaviour {
	public GameManager _GameManager;
	public float _Float_SpotUnit; // 4곳의 스팟 기준값
	public float _Float_RangeUnit;
	public float _Float_TraceSpeed;
	public float _Float_RoamingSpeed;
	public float _Float_RefreshRate;
	public Transform _Tr_Graphic;
	public NavMeshAgent _Agent;
	public BoxCollider _Col;

	private Transform _Tr_Target;
	private Vector3[] _Arr_SpotPos;
	private int _Int_SpotIndex; // 4곳의 스팟 인덱스
	/// <summary>
	/// Starts at -1 so the first init with any other index builds the graphic.
	/// </summary>
	private int _Int_Index = -1; // 자동차 머테리얼 인덱스
	private GameObject _Go_Graphic;

	public void InitWithIndexAndSpotIndex(int index, int spotIndex) {
		// The spot table, built once and scaled by _Float_SpotUnit, holds the corners (+,+),
		// (-,+), (-,-), (+,-).
		if (_Arr_SpotPos == null) {
			_GameManager = FindObjectOfType<GameManager>();
			_Arr_SpotPos = new Vector3[4];
			_Arr_SpotPos[0] = new Vector3(_Float_SpotUnit, 0f,  _Float_SpotUnit);
			_Arr_SpotPos[1] = new Vector3(-_Float_SpotUnit, 0f, _Float_SpotUnit);
			_Arr_SpotPos[2] = new Vector3(-_Float_SpotUnit, 0f, -_Float_SpotUnit);
			_Arr_SpotPos[3] = new Vector3(_Float_SpotUnit, 0f, -_Float_SpotUnit);
		}

		// The player lookup and the graphic rebuild run only when the material index changes, so
		// re-init with the same index just moves the car.
		if (_Int_Index != index) {
			_Tr_Target = GameObject.FindGameObjectWithTag("Player").transform;
			if (_Go_Graphic != null) {
				Destroy(_Go_Graphic);
			}
			_Go_Graphic = Instantiate( AssetLoader.Instance.GetCarPrefabWithIndex(index) );
			_Go_Graphic.transform.SetParent(_Tr_Graphic);
			_Go_Graphic.transform.localPosition = Vector3.zero;

			_Int_Index = index;
		}
			
		_Int_SpotIndex = spotIndex;
		transform.position = _Arr_SpotPos[_Int_SpotIndex];

		// Stays hidden until Show is called.
		gameObject.SetActive(false);
	}

	public void Show() {
		gameObject.SetActive(true);
		// The collider is off for the first half second of roaming, then Roaming turns it back on.
		_Col.enabled = false;

		StartCoroutine(Roaming());
	}
		
	IEnumerator Roaming() {
		_Agent.speed = _Float_RoamingSpeed;
		_Agent.SetDestination(_Arr_SpotPos[_Int_SpotIndex]);

		yield return new WaitForSeconds(0.5f);

		_Col.enabled = true;

		while (true) {
			if ( _GameManager.GetGameState() == GameState.Play ) {
				// #. 사정거리 안에 들어왔으면 추적 시작
				if (GetPlayerIsInRange()) {
					break;
				}

				// #. 목자기점에 도착했으면 다음목적지
				if (_Agent.remainingDistance < 1f) {
					// Pre-increment then modulo cycles the spots, e.g. 3 becomes 4, and 4%4 gives
					// 0.
					_Int_SpotIndex = ++_Int_SpotIndex%4;
					_Agent.SetDestination(_Arr_SpotPos[_Int_SpotIndex]);
				}
			}

			yield return null;
		}

		StartCoroutine(Trace());
	}

	IEnumerator Trace() {
		_GameManager._SoundManager.Play_Car();
		_Agent.speed = _Float_TraceSpeed;

		while (GetPlayerIsInRange()) {
			if ( _GameManager.GetGameState() == GameState.Play ) {
				_Agent.Resume();
				_Agent.SetDestination(_Tr_Target.position);
				yield return new WaitForSeconds(_Float_RefreshRate);
			} else {
				// While not playing the agent stops, and the range is still checked every frame;
				// back in Play it resumes.
				_Agent.Stop();
				yield return null;
			}
		}

		StartCoroutine(ComeBack());
	}

	IEnumerator ComeBack() {
		_GameManager._SoundManager.Stop_Car();
		_Agent.SetDestination(_Arr_SpotPos[_Int_SpotIndex]);
		_Agent.speed = _Float_TraceSpeed;

		while (true) {
			if ( _GameManager.GetGameState() == GameState.Play ) {
				// #. 사용거리 안에 들어왔으면 추적 시작
				if ( GetPlayerIsInRange() ) {
					StartCoroutine(Trace());
					break;
				}

				// #. 목자기점에 도착했으면 돌아다니기 시작
				if (_Agent.remainingDistance < 1f) {
					StartCoroutine(Roaming());
					break;
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Returns true when the player's x or z is at or beyond ±_Float_RangeUnit, that is, outside
	/// the central square.
	/// </summary>
	bool GetPlayerIsInRange() {
		var playerPos = _Tr_Target.position;
		if (playerPos.x >= _Float_RangeUnit) return true;
		if (playerPos.x <= -_Float_RangeUnit) return true;
		if (playerPos.z >= _Float_RangeUnit) return true;
		if (playerPos.z <= -_Float_RangeUnit) return true;

		return false;
	}

	private void OnTriggerEnter(Collider col) {
		if (col.CompareTag("Player")) {
			_GameManager.GameOver(2);
		}
	}
}
