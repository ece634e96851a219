/*
 * Loads prefabs from Resources by building a path from a folder name and a number, through one
 * lazily created shared instance. Character getters take a character index, scenery getters a
 * theme index, and end motions both a die index and a theme. A path with nothing registered makes
 * Resources.Load return null, and the caller gets that null.
 */
using UnityEngine;

/// <summary>
/// Loads the prefabs kept under Resources: by character index, by theme, or by die index and theme.
/// </summary>
public class AssetLoader {

	private static AssetLoader _Instance = null;
	public static AssetLoader Instance {
		get {
			if (_Instance == null) {
				_Instance = new AssetLoader();
			}
			return _Instance;
		}
	}

	public GameObject GetPlayerPrefabWithIndex(int index) {
		return Resources.Load<GameObject>("Player/Player_" + index);
	}

	public GameObject GetPlayerEndPrefabWithIndex(int index) {
		return Resources.Load<GameObject>("PlayerEnd/PlayerEnd_" + index);
	}

	public GameObject GetCharacterPrefabWithIndex(int index) {
		return Resources.Load<GameObject>("Character/Character_" + index);
	}

	public GameObject GetGrayCharacterPrefabWithIndex(int index) {
		return Resources.Load<GameObject>("GrayCharacter/GrayCharacter_" + index);
	}

	public GameObject GetCarPrefabWithIndex(int themaIndex) {
		return Resources.Load<GameObject>("Car/Car_" + themaIndex);
	}

	public GameObject GetCopPrefabWitnIndex(int themaIndex) {
		return Resources.Load<GameObject>("Cop/Cop_" + themaIndex);
	}

	public GameObject GetOwnerPrefabWithIndex(int themaIndex) {
		return Resources.Load<GameObject>("Owner/Owner_" + themaIndex);
	}

	public GameObject GetBarricadeWithIndex(int themaIndex) {
		return Resources.Load<GameObject>("Barricade/Barricade_" + themaIndex);
	}

	public GameObject GetHelicopterPrefabWithIndex(int themaIndex) {
		return Resources.Load<GameObject>("Helicopter/Helicopter_" + themaIndex);
	}

	/// <summary>
	/// Die index first, then theme: (3, 2) loads "EndMotion/EndMotion_3_2".
	/// </summary>
	public GameObject GetEndMotionPrefabWithIndexAndThemaIndex(int dieIndex, int themaIndex) {
		return Resources.Load<GameObject>("EndMotion/EndMotion_" + dieIndex + "_" + themaIndex);
	}
}
