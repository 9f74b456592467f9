namespace Velnotia.SimEngine {
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Shows the player's XP progress and level.
	/// </summary>
	public class UIController : MonoBehaviour {
		public Image xpBar;
		public Text levelLabel;

		public void updatePlayerProgress(float xpFraction, int level) {
			xpBar.rectTransform.localScale = new Vector3(xpFraction, 1.0f, 1.0f);
			levelLabel.text = "Level " + level;
		}
	}
}
