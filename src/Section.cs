using UnityEngine;

/// <summary>
/// A quarter of the town: its blocks of houses and the spots where barricades stand.
/// </summary>
public class Section : MonoBehaviour {
	public Block[] _Arr_Block;
	public Transform[] _Arr_BarricadeSpot;

	public void InitWithIndex(int index) {
		for (int i = 0; i < _Arr_Block.Length; i++) {
			for (int j = 0; j < _Arr_Block[i]._Arr_House.Length; j++) {
				_Arr_Block[i]._Arr_House[j].InitWithIndex(index);
			}
		}
	}

	public House GetRandomHouse() {
		Block block = _Arr_Block[Random.Range(0, _Arr_Block.Length)];
		return block._Arr_House[Random.Range(0, block._Arr_House.Length)];
	}

	public Vector3 GetBarricadeSpot() {
		return _Arr_BarricadeSpot[Random.Range(0, _Arr_BarricadeSpot.Length)].position;
	}

	public Vector3 GetSniperSpot() {
		return GetRandomHouse()._Tr_SniperSpot.position;
	}
}
