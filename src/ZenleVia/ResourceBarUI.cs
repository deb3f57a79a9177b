/*
 * Displays one ResourceSO as a filled bar with a trailing ghost fill, an icon and a text label.
 * SetResource stores the resource and runs Setup, which reads the maximum, draws the current
 * value, colours and icon, and subscribes to OnValueChanged. From then on each change re-runs
 * SetResourceValue. OnEnable and OnDisable keep that subscription in step with the bar's active
 * state.
 */
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVia
{
	public class ResourceBarUI : NSMonoBehaviour
	{
		[Header("Resource")]
		[SerializeField] protected ResourceSO resource;

		[Space]
		[Header("Lerp Settings")]
		[SerializeField] protected float barLerpSpeed = 1;
		[SerializeField] protected float barLerpSpeedGhost = 0.5f;

		[Header("Settings")]
		[SerializeField] protected Image resourceBarFill;
		[SerializeField] protected Image resourceBarFillGhost;
		[SerializeField] protected Image resourceIconImage;
		[SerializeField] protected TMP_Text resourceBarText;

		protected CancellationToken cancellationToken;
		protected Color fillColorGhost;
		protected Sprite resourceIcon;
		protected float resourceValueCurrent;

		protected float resourceValueMax;
		private void OnEnable()
		{
			cancellationToken = destroyCancellationToken;

			// A bar shown again takes back the subscription that OnDisable removed.
			if (resource != null)
			{
				resource.OnValueChanged += UpdateResourceBar;
			}
		}

		protected virtual void OnDisable()
		{
			if (resource != null)
			{
				resource.OnValueChanged -= UpdateResourceBar;
			}
		}

		protected virtual void Setup()
		{
			if (resource != null)
			{
				resourceValueMax = resource.MaxValue;
				SetResourceValue(resource.CurrentValue);

				// The ghost fill is the resource colour moved 30% of the way to black.
				fillColorGhost = Color.Lerp(resource.Color, Color.black, 0.3f);
				SetColor(resource.Color, fillColorGhost);
				SetIcon(resource.Icon);

				// An inactive bar subscribes in OnEnable instead. OnDisable removes the
				// subscription for whichever resource is held at that time.
				if (isActiveAndEnabled)
				{
					resource.OnValueChanged += UpdateResourceBar;
				}
			}
		}

		protected void UpdateResourceBar(float oldValue, float newValue)
		{
			SetResourceValue(newValue);
		}

		protected virtual async void SetResourceValue(float newValue)
		{
			float oldValue = resourceValueCurrent;
			resourceValueCurrent = newValue;

			// Starting from the displayed fill, not the old value, lets a tween cut off by a new
			// change resume from where the bar stands.
			float oldFill = resourceBarFill.fillAmount;
			float newFill = CalculateFillAmount();

			// This tween is not awaited, so the label counts in parallel with the main fill and
			// rereads the ResourcePercentages option on every step. With max 200 and a new value
			// of 50, it ends at "Name: 25%" or "Name: 50 / 200".
			InterpolationUtilities.LerpFloatAsync(oldValue, resourceValueCurrent, barLerpSpeed, (lerpedValue) =>
			{
				string text;
				
				if(GameOptionsManager.GetBoolOption("ResourcePercentages"))
				{
					text = string.Format("{0}: {1}%", resource.Name, Mathf.Round(lerpedValue / resource.MaxValue * 100));
				}
				else
				{
					text = string.Format("{0}: {1} / {2}", resource.Name, Mathf.FloorToInt(lerpedValue), Mathf.FloorToInt(resource.MaxValue));
				}

				resourceBarText.text = text;
			}, cancellationToken);
			await InterpolationUtilities.LerpFloatAsync(oldFill, newFill, barLerpSpeed, (value) => resourceBarFill.fillAmount = value, cancellationToken);
			// Runs only after the main fill finishes, so the ghost lags behind the main fill.
			await InterpolationUtilities.LerpFloatAsync(oldFill, newFill, barLerpSpeedGhost, (value) => resourceBarFillGhost.fillAmount = value, cancellationToken);
		}

		protected float CalculateFillAmount()
		{
			// Float division: 50 of 200 gives 0.25, and a maximum of 0 gives Infinity or NaN
			// rather than an exception.
			return resourceValueCurrent / resourceValueMax;
		}

		public void SetColor(Color primaryBarColor, Color ghostBarColor)
		{
			resourceBarFill.color = primaryBarColor;
			resourceBarFillGhost.color = ghostBarColor;
		}

		public void SetIcon(Sprite icon)
		{
			resourceIconImage.sprite = icon;
		}

		public void SetResource(ResourceSO resource)
		{
			this.resource = resource;
			Setup();
		}
	}
}
