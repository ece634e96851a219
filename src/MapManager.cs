/*
 * Applies a theme to the ground material and fence, rebuilding only when the theme index changes.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {

	public Material[] _Arr_GroundMaterial;

	public Transform _Tr_Fence;
	[HideInInspector]
	public GameObject _Go_Fence;
	public GameObject[] _Arr_FencePrefab;
    
    public MeshRenderer _MesRender_Ground;

	/// <summary>
	/// -1 matches no theme, so the first call always builds.
	/// </summary>
	private int _Int_Index = -1;

    // Use this for initialization
    public void InitWithIndex (int index) {
		if (_Int_Index != index) {
			_Int_Index = index;

			if(_Go_Fence != null) {
				Destroy(_Go_Fence);
			}
			_Go_Fence = Instantiate(_Arr_FencePrefab[_Int_Index]);
			_Go_Fence.transform.SetParent(_Tr_Fence);
			_Go_Fence.transform.localPosition = Vector3.zero;

            _MesRender_Ground.material = _Arr_GroundMaterial[_Int_Index];
        }
    }
}
