/// <summary>
/// Phases of a run; Aim follows the player only during Play.
/// </summary>
public enum GameState {
	Ready,
	Play,
	Pause,
	End
}
