using UnityEngine;

/// <summary>
/// A row of houses inside a section.
/// </summary>
public class Block : MonoBehaviour {
	public House[] _Arr_House;
}
