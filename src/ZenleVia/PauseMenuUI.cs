/*
 * Runs the pause menu. Resume switches back to the gameplay state, and the main-menu button loads
 * scene 0 and switches to the main-menu state. Initialize adds both listeners.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZenleVia
{
	public class PauseMenuUI : MenuUI
	{
		[SerializeField] private Button resumeButton;
		[SerializeField] private Button mainMenuButton;

		public override void Initialize()
		{
			base.Initialize();

			resumeButton.onClick.AddListener(() =>
			{
				GameManager.Instance.SwitchState(GameState.Gameplay);
			});
			mainMenuButton.onClick.AddListener(() =>
			{
				SceneLoader.Instance.LoadScene(0);
				GameManager.Instance.SwitchState(GameState.MainMenu);
			});
		}
	}
}
