/*
 * Plays the game's sounds, one serialized AudioSource per event, each Play_ or Stop_ method
 * starting or stopping its own source. InitWithPlayer must run before Play_Player, since it gives
 * that source the player's clip, and it applies the saved sound setting to the listener volume.
 */
using UnityEngine;

/// <summary>
/// One AudioSource per sound. The saved sound flag turns every sound on or off through the
/// listener's volume.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioSource _Audio_Button;
	public AudioSource _Audio_Ring;
	public AudioSource _Audio_Door;
	public AudioSource _Audio_Player;
	public AudioSource _Audio_Owner;
	public AudioSource _Audio_GetCoin;
	public AudioSource _Audio_LevelUp;
	public AudioSource _Audio_GameOver;
	public AudioSource _Audio_PoliceRadio;
	public AudioSource _Audio_Car;
	public AudioSource _Audio_Helicopter;
	public AudioSource _Audio_Alien;
	public AudioSource _Audio_SpreadCoin;

	/// <summary>
	/// DataConrol.Instance is dereferenced here, so it must exist before this call; a true flag
	/// gives full volume, false gives silence.
	/// </summary>
	public void InitWithPlayer(Player player) {
		_Audio_Player.clip = player._Clip_Player;

		if (DataConrol.Instance.GetSoundFlag()) {
			SoundOn();
		} else {
			SoundOff();
		}
	}

	/// <summary>
	/// AudioListener.volume is global, so SoundOn and SoundOff switch every source in the scene,
	/// not only the fields above.
	/// </summary>
	public void SoundOn() {
		AudioListener.volume = 1f;
	}

	public void SoundOff() {
		AudioListener.volume = 0f;
	}

	public void Play_Button() {
		_Audio_Button.Play();
	}

	public void Play_Ring() {
		_Audio_Ring.Play();
	}

	public void Play_Door() {
		_Audio_Door.Play();
	}

	public void Play_Player() {
		_Audio_Player.Play();
	}

	public void Play_Owner() {
		_Audio_Owner.Play();
	}

	public void Stop_Owner() {
		_Audio_Owner.Stop();
	}

	public void Play_GetCoin() {
		_Audio_GetCoin.Play();
	}

	public void Play_LevelUp() {
		_Audio_LevelUp.Play();
	}

	public void Play_GameOver() {
		_Audio_GameOver.Play();
	}

	public void Play_PoliceRadio() {
		_Audio_PoliceRadio.Play();
	}

	public void Play_Car() {
		_Audio_Car.Play();
	}

	public void Stop_Car() {
		_Audio_Car.Stop();
	}

	/// <summary>
	/// The helicopter's sound follows it, so its source is moved under the helicopter.
	/// </summary>
	public void Play_Helicopter(Transform tr) {
		// SetParent keeps the world position by default, so the next line is what puts the source
		// on the helicopter's origin.
		_Audio_Helicopter.transform.SetParent(tr);
		_Audio_Helicopter.transform.localPosition = Vector3.zero;
		_Audio_Helicopter.Play();
	}

	public void Play_Alien() {
		_Audio_Alien.Play();
	}

	public void Play_SpreadCoin() {
		_Audio_SpreadCoin.Play();
	}
}
