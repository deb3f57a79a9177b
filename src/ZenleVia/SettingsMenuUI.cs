/*
 * Binds the settings controls to GameOptionsManager. Initialize loads each stored volume and
 * toggle value into its control, then adds a listener that writes every later change back under
 * the same key. It also fills the display dropdown with one entry per connected display.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVia
{
	public class SettingsMenuUI : MenuUI
	{
		[Header("Options Controls")]
		[SerializeField] private Slider mainVolSlider;
		[SerializeField] private Slider musicVolSlider;
		[SerializeField] private Slider sfxVolSlider;

		[SerializeField] private Toggle damagePopupsToggle;
		[SerializeField] private Toggle resourcePercentagesToggle;

		[SerializeField] private TMP_Dropdown displaysDropdown;

		public override void Initialize()
		{
			base.Initialize();
			SetupControls();
		}

		private void SetupControls()
		{
			// Each value is set before its listener is added, so loading the stored option does
			// not write it back.
			mainVolSlider.value = GameOptionsManager.GetFloatOption("MainVolume");
			mainVolSlider.onValueChanged.AddListener((newVol) =>
			{
				GameOptionsManager.SetFloatOption("MainVolume", newVol);
			});

			musicVolSlider.value = GameOptionsManager.GetFloatOption("MusicVolume");
			musicVolSlider.onValueChanged.AddListener((newVol) =>
			{
				GameOptionsManager.SetFloatOption("MusicVolume", newVol);
			});

			sfxVolSlider.value = GameOptionsManager.GetFloatOption("SfxVolume");
			sfxVolSlider.onValueChanged.AddListener((newVol) =>
			{
				GameOptionsManager.SetFloatOption("SfxVolume", newVol);
			});

			damagePopupsToggle.isOn = GameOptionsManager.GetBoolOption("DamagePopups");
			damagePopupsToggle.onValueChanged.AddListener((newState) =>
			{
				GameOptionsManager.SetBoolOption("DamagePopups", newState);
			});

			// ResourceBarUI reads this key on each label step, so a change shows at the bar's next
			// value change.
			resourcePercentagesToggle.isOn = GameOptionsManager.GetBoolOption("ResourcePercentages");
			resourcePercentagesToggle.onValueChanged.AddListener((newState) =>
			{
				GameOptionsManager.SetBoolOption("ResourcePercentages", newState);
			});

			// ClearOptions drops any authored entries; with two displays the list becomes
			// "Display: 0" and "Display: 1".
			displaysDropdown.ClearOptions();
			foreach (var display in Display.displays)
			{
				displaysDropdown.options.Add(new TMP_Dropdown.OptionData("Display: " + Array.IndexOf(Display.displays, display)));
			}
		}
	}
}
