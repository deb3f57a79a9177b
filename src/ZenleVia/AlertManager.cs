/*
 * Shows a UI marker for every live Alert and keeps it over the alert's world position, pinned
 * inside a padded screen border when that point is off screen. Constructing an Alert raises the
 * static OnCreated event. This manager listens only while enabled and answers by instantiating a
 * marker under its own transform. Alert.Destroy raises OnDestroyed, which destroys the marker.
 * Each frame, Update projects every alert's Position through the main camera, clamps it if needed
 * and converts it back to world space for the marker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVia
{
	public class AlertManager : NSMonoBehaviour
	{
		[SerializeField] private GameObject alertPrefab;

		[SerializeField] private Sprite alertSprite;
		[SerializeField] private Sprite exclamationSprite;

		[SerializeField] private float borderPadding = 100;

		/// <summary>
		/// Alerts raised while no manager is enabled get no entry here. A later Destroy on such an
		/// alert makes RemoveAlert's indexer throw KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<Alert, RectTransform> alertObjects = new();
		private Camera camera;

		private void Start()
		{
			camera = Camera.main;
		}

		private void OnEnable()
		{
			Alert.OnCreated += AddAlert;
			Alert.OnDestroyed += RemoveAlert;
		}

		private void OnDisable()
		{
			Alert.OnCreated -= AddAlert;
			Alert.OnDestroyed -= RemoveAlert;
		}

		private void Update()
		{
			foreach (var (alert, alertTransform) in alertObjects)
			{
				var worldPos = alert.Position;
				var alertScreenPos = (Vector2)camera.WorldToScreenPoint(worldPos);

				if (!IsOnScreen(alertScreenPos))
				{
					var clampedScreenPos = alertScreenPos;
					// With a 1920-wide screen and padding 100, an x of -300 becomes 100 and an x
					// of 2500 becomes 1820.
					clampedScreenPos.x = Mathf.Clamp(clampedScreenPos.x, borderPadding, Screen.width - borderPadding);
					clampedScreenPos.y = Mathf.Clamp(clampedScreenPos.y, borderPadding, Screen.height - borderPadding);
					var worldPosition = camera.ScreenToWorldPoint(clampedScreenPos);
					alertTransform.position = worldPosition;
				}
				else
				{
					var worldPosition = camera.ScreenToWorldPoint(alertScreenPos);
					alertTransform.position = worldPosition;
				}
			}
		}

		private bool IsOnScreen(Vector2 screenPos)
		{
			// Check if the position is within the screen bounds, including padding
			return screenPos.x >= borderPadding
				&& screenPos.x <= Screen.width - borderPadding
				&& screenPos.y >= borderPadding
				&& screenPos.y <= Screen.height - borderPadding;
		}

		private void AddAlert(Alert alert)
		{
			var alertObj = Instantiate(alertPrefab, transform).transform as RectTransform;
			// The Alert type gets alertSprite; every other type gets exclamationSprite.
			alertObj.GetComponentInChildren<Image>().sprite = alert.type == AlertType.Alert ? alertSprite : exclamationSprite;

			alertObjects.Add(alert, alertObj);
		}

		private void RemoveAlert(Alert alert)
		{
			Destroy(alertObjects[alert].gameObject);
			alertObjects.Remove(alert);
		}
	}

	public class Alert
	{
		public Vector2 Position { get; private set; }
		public readonly AlertType type;

		public static event UnityEngine.Events.UnityAction<Alert> OnCreated;
		public static event UnityEngine.Events.UnityAction<Alert> OnDestroyed;

		public Alert(AlertType type, Vector2 position)
		{
			this.type = type;
			Position = position;

			// Raised after both fields are set, so handlers read the final type and Position.
			OnCreated?.Invoke(this);
		}

		public void SetPosition(Vector2 newPosition)
		{
			Position = newPosition;
		}

		public void Destroy()
		{
			OnDestroyed?.Invoke(this);
		}
	}
}
