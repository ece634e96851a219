/*
 * Holds an index and references to a GameObject, a transform and an Animator; it has no methods.
 */
using UnityEngine;

public class EndMotion : MonoBehaviour {
    public int _Int_Index;
    public GameObject _GameObject;
    public Transform _Tr_Player;
    public Animator _Animator;

}
