/*
 * Holds one house on the street: it spawns and owns its owner enemy, plays its ring and close door
 * animations, and remembers whether it has been rung so ResetEnemy can end that enemy's move once.
 */
using UnityEngine;

public class House : MonoBehaviour {

	public Enemy _Enemy;
    public Animator _Animator;
	public Transform _Tr_Door;
	public Transform _Tr_Spot;
    public Transform _Tr_SniperSpot;

    public bool _IsEmpty;

	/// <summary>
	/// Any earlier owner is destroyed first, so repeated calls keep one owner per house.
	/// </summary>
	public void InitWithIndex(int Index) {
		if (_Enemy != null) {
			Destroy(_Enemy.gameObject);
		}

		GameObject ownerPrefab = AssetLoader.Instance.GetOwnerPrefabWithIndex(Index);

		if (ownerPrefab == null) {
			Debug.Log("Owner Load Error");
		} else {
			GameObject owner = Instantiate(ownerPrefab);
			owner.name = "Owner";
			owner.transform.SetParent(this.transform);

			_Enemy = owner.GetComponent<Enemy>();
			_Enemy.transform.SetParent(this.transform);
			_Enemy.InitWithHouse(this);
		}

        // A fresh house is never rung, so ResetEnemy does nothing until Ring.
        _IsEmpty = false;
	}

	public void Ring() {
        _IsEmpty = true;

        _Animator.SetTrigger("Ring");
	}

	public void ShowEnemy() {
		_Enemy.Show();
	}

	public void CloseDoor() {
		_Animator.SetTrigger("Close");
	}

    public bool GetIsEmpty() {
        return _IsEmpty;
    }

    public void ResetEnemy() {
        if (_IsEmpty) {
			_Enemy.EndMove();
            _IsEmpty = false;
        }
    }
}
