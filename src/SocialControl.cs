using UnityEngine;

/// <summary>
/// Signs in to the platform's game service and reports achievements and leaderboard scores.
/// </summary>
public class SocialControl {

	private static SocialControl _Instance = null;
	public static SocialControl Instance {
		get {
			if (_Instance == null) {
				_Instance = new SocialControl();
			}
			return _Instance;
		}
	}

	public void Init() {
		Social.localUser.Authenticate((bool success) => { });
	}

	public static void AchievementComplete(string id) {
		Social.ReportProgress(id, 100.0, (bool success) => { });
	}

	public static void LeaderboardRegister(int score, string board) {
		Social.ReportScore(score, board, (bool success) => { });
	}

	public static void ShowLeaderboard() {
		Social.ShowLeaderboardUI();
	}
}
