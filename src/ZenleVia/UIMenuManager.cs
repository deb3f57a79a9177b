/*
 * Gives static access to the scene's menu set. Awake stores the instance, Start initializes and
 * hides every menu in the array, and Show, Hide and ShowLast switch which menu is current. Showing
 * a menu hides the current one and can push it onto a history stack that ShowLast pops. All static
 * calls except HideAll need Awake to have run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZenleVia
{
	/// <summary>
	/// Running Awake ahead of default-order scripts sets _instance before their Awake calls reach
	/// the static methods.
	/// </summary>
	[DefaultExecutionOrder(-1)]
	public class UIMenuManager : MonoBehaviour
	{
		private static UIMenuManager _instance;

		[SerializeField] private MenuUI[] menus = System.Array.Empty<MenuUI>();
		private readonly Stack<MenuUI> history = new();
		private MenuUI currentMenu;

		public static T GetMenu<T>() where T : MenuUI
		{
			foreach (var menu in _instance.menus)
			{
				if (menu is T tMenu)
				{
					return tMenu;
				}
			}

			return null;
		}

		public static MenuUI GetCurrentMenu()
		{
			return _instance.currentMenu;
		}

		public static void Show<T>(bool remember = false) where T : MenuUI
		{
			var find = _instance.menus.FirstOrDefault((m) => m is T);
			if (find != null)
			{
				Show(find, remember);
			}
		}

		public static void Hide<T>() where T : MenuUI
		{
			var find = _instance.menus.FirstOrDefault((m) => m is T);
			if (find != null)
			{
				if (!find.gameObject.activeSelf) return;
				Hide(find);
			}
		}

		public static void HideAll()
		{
			if (_instance != null)
			{
				foreach (var menu in _instance.menus)
				{
					Hide(menu);
				}
			}
		}

		private static void Show(MenuUI menu, bool remember = false)
		{
			// Showing the current menu again hides it and shows it anew; with remember, it is also
			// pushed onto history.
			if (_instance.currentMenu)
			{
				if (remember)
				{
					_instance.history.Push(_instance.currentMenu);
				}
				_instance.currentMenu.Hide();

			}

			menu.Show();
			_instance.currentMenu = menu;
		}

		private static void Hide(MenuUI menu)
		{
			// Child 0 is taken as the menu's panel, and only an active panel is animated closed.
			// currentMenu is cleared only when this menu is the current one.
			if (menu.transform.GetChild(0).gameObject.activeSelf)
			{
				menu.Hide();
			}

			if (_instance.currentMenu == menu)
			{
				_instance.currentMenu = null;
			}
		}

		public static void ShowLast()
		{
			// The popped menu is shown without remember, so going back does not push the menu it
			// leaves.
			if (_instance.history.Count > 0)
				Show(_instance.history.Pop());
		}


		private void Awake()
		{
			_instance = this;
		}

		private void Start()
		{
			foreach (var menu in menus)
			{
				menu.Initialize();
				Hide(menu);
			}
		}
	}
}
