/*
 * Runs the game-over menu. Its button loads scene 0 and switches to the main-menu state. Show
 * first starts the base slide-in, waits menuFadeDelay seconds, and then fades the canvas group's
 * alpha from 0 to 1 over menuFadeDuration, cancelled by the component's destroy token.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVia
{
	public class GameOverMenuUI : MenuUI
	{
		[SerializeField] private float menuFadeDuration = 0.5f;
		[SerializeField] private float menuFadeDelay = 0.5f;

		[SerializeField] private Button mainMenuButton;
		[SerializeField] private CanvasGroup menuCanvasGroup;

		public override void Initialize()
		{
			base.Initialize();

			mainMenuButton.onClick.AddListener(() =>
			{
				SceneLoader.Instance.LoadScene(0);
				GameManager.Instance.SwitchState(GameState.MainMenu);
			});
		}

		public override void Show()
		{
			base.Show();
			Invoke(nameof(LerpMenuAlpha), menuFadeDelay);
		}

		private async void LerpMenuAlpha()
		{
			// Lerp alpha from 0 to 1
			await InterpolationUtilities.LerpFloatAsyncUnscaled(0, 1, menuFadeDuration, (lerpedValue) =>
			{
				menuCanvasGroup.alpha = lerpedValue;
			}, cancellationToken);
		}
	}
}
