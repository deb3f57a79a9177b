/*
 * Wires the main menu's buttons in Start. Play loads scene 1 and switches to the gameplay state,
 * three buttons open submenus through UIMenuManager, and Quit calls Application.Quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZenleVia
{
	public class MainMenuUI : MonoBehaviour
	{
		[SerializeField] private Button playButton;
		[SerializeField] private Button abilitiesButton;
		[SerializeField] private Button highscoresButton;
		[SerializeField] private Button settingsButton;
		[SerializeField] private Button quitButton;

		private void Start()
		{
			playButton.onClick.AddListener(() =>
			{
				SceneLoader.Instance.LoadScene(1);
				GameManager.Instance.SwitchState(GameState.Gameplay);
			});
			// Show is called without remember, so these submenus push no history for
			// UIMenuManager.ShowLast.
			abilitiesButton.onClick.AddListener(() =>
			{
				UIMenuManager.Show<UpgradesListMenuUI>();
			});
			highscoresButton.onClick.AddListener(() =>
			{
				UIMenuManager.Show<HighscoresMenuUI>();
			});
			settingsButton.onClick.AddListener(() =>
			{
				UIMenuManager.Show<SettingsMenuUI>();
			});
			quitButton.onClick.AddListener(Application.Quit);
		}
	}
}
