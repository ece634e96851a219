using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Interstitial at the end of a run, and rewarded videos: 1 continues the run, 2 pays the AD coin.
/// </summary>
public class ADControl : MonoBehaviour {

	public GameManager _GameManager;

	public void ShowEndInterstitialAd() {
		if (Advertisement.IsReady("video")) {
			Advertisement.Show("video", new ShowOptions());
		}
	}

	public void ShowVideoAd(int index) {
		if (Advertisement.IsReady("rewardedVideo")) {
			ShowOptions options = new ShowOptions();
			options.resultCallback = (ShowResult result) => {
				if (result == ShowResult.Finished) {
					Reward(index);
				}
			};
			Advertisement.Show("rewardedVideo", options);
		}
	}

	private void Reward(int index) {
		if (index == 1) {
			_GameManager.ContinueGame();
		} else if (index == 2) {
			_GameManager._UIControl._ResultView.GetAdCoin();
		}
	}
}
