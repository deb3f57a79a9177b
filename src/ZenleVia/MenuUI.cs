/*
 * Base for panels that open and close by tweening. Show and Hide fade the optional background
 * Image towards openColor or closedColor, slide menuParent to openPos or closedPos on an
 * ease-in-out-back curve, switch whether the background blocks raycasts, and set IsOpen.
 * Initialize must run first, because it takes the destroy token and the background Image and
 * starts with menuParent inactive.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVia
{
	public abstract class MenuUI : MonoBehaviour
	{
		[SerializeField] private GameObject menuParent;

		[SerializeField] private Color openColor = Color.white;
		[SerializeField] private Color closedColor = Color.white;
		[SerializeField] private float colorLerpTime = 0.5f;

		[SerializeField] private Vector2 openPos = Vector2.zero;
		[SerializeField] private Vector2 closedPos = Vector2.zero;
		[SerializeField] private float posLerpTime = 0.65f;

		protected CancellationToken cancellationToken;
		private Image backgroundImage;

		public bool IsOpen { get; private set; }

		public virtual void Initialize()
		{
			this.cancellationToken = destroyCancellationToken;
			backgroundImage = GetComponent<Image>();

			if (backgroundImage != null)
			{
				backgroundImage.raycastTarget = false;
			}

			menuParent.SetActive(false);
		}

		public virtual void Show()
		{
			LerpBackground(true);
			LerpMenu(true);

			if (backgroundImage != null)
			{
				backgroundImage.raycastTarget = true;
			}

			IsOpen = true;
		}

		public virtual void Hide()
		{
			LerpBackground(false);
			LerpMenu(false);

			if (backgroundImage != null)
			{
				backgroundImage.raycastTarget = false;
			}

			IsOpen = false;
		}

		private void LerpBackground(bool open)
		{
			if (backgroundImage == null)
			{
				return;
			}

			Color target = open ? openColor : closedColor;

			InterpolationUtilities.LerpColorAsyncUnscaled(backgroundImage.color, target, colorLerpTime, (lerpedColor) =>
			{
				backgroundImage.color = lerpedColor;
			}, cancellationToken);
		}

		private async void LerpMenu(bool open)
		{
			// Unity's overloaded == reports a destroyed component as null; the second check covers
			// destruction during the await.
			if (this == null)
			{
				return;
			}

			// The panel is activated even when closing so the slide-out is visible. After the
			// tween it stays active only if opening.
			menuParent.SetActive(true);

			Vector2 target = open ? openPos : closedPos;

			await InterpolationUtilities.LerpVector2AsyncUnscaled(menuParent.transform.localPosition, target, posLerpTime, (lerpedPos) =>
			{
				menuParent.transform.localPosition = lerpedPos;
			}, InterpolationUtilities.EasingMethods.EaseInOutBack, cancellationToken);

			if (this == null)
			{
				return;
			}

			menuParent.SetActive(open);
		}
	}
}
