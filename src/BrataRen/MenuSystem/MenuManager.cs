/*
 * Keeps one non-popup current menu plus a stack of popups over it, drawn from Menu components
 * under this object, inactive ones included. Awake hands each menu this manager and publishes the
 * static instance; Start then runs each menu's pre-enable setup. Present swaps the current menu or
 * pushes a popup, telling the covered menu before and after; Close pops a popup and reveals what
 * sits beneath; CloseAll empties the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrataRen.MenuSystem
{
	public class MenuManager : MonoBehaviour
	{
		private Menu currentMenu;
		private Menu[] menus;
		/// <summary>
		/// Popup stack: the last node is the topmost popup.
		/// </summary>
		private LinkedList<Menu> popups;

		/// <summary>
		/// Set in Awake, so reads before then return null.
		/// </summary>
		public static MenuManager instance;
		
		public static MenuManager GetInstance() {
			return instance;
		}

		public MenuManager()
		{
		}

		void Awake()
		{
			InitializeMenus();
			instance = this;
		}

		void Start()
		{
			InitBeforeEnable();
		}

		private void InitializeMenus()
		{
			menus = GetAll();

			for (int i = 0; i < menus.Length; i++)
			{
				menus[i].Initialize(this);
			}

			popups = new LinkedList<Menu>();
		}

        private void InitBeforeEnable()
		{
			menus = GetAll();

			for (int i = 0; i < menus.Length; i++)
			{
				menus[i].InitStartBeforeEnable();
			}
		}

		private Menu[] GetAll()
		{
			return GetComponentsInChildren<Menu>(true);
		}

		/// <summary>
		/// First menu of type T in the list found by GetAll; First throws if there is none.
		/// </summary>
		private Menu Get<T>() where T : Menu
		{
			return menus.OfType<T>().First();
		}

		public Menu GetCurrentMenu()
        {
			return currentMenu;
        }

		public void Present<T>(bool waitAnimationEnd = false) where T : Menu
		{
			Menu requestedMenu = Get<T>();

			if (requestedMenu == null)
			{
				return;
			}

			if (currentMenu == requestedMenu)
			{
				return;
			}

			if (currentMenu != null)
			{
				if (requestedMenu.IsPopup)
				{
					// The popup covers the top popup if any, else the current menu; that menu gets
					// OnWillBeOverlaid now and OnIsOverlaid from the popup's appear callback.
					Menu menuToBeOverlaid = currentMenu;

					if (popups.Count > 0)
					{
						menuToBeOverlaid = popups.Last();
					}

					menuToBeOverlaid.OnWillBeOverlaid();
					
					requestedMenu.OnWillAppear(() =>
					{
						menuToBeOverlaid.OnIsOverlaid();
					});

					Enqueue(requestedMenu);
				}
				else
				{
					// Either the new menu appears after the old one's disappear callback, or both
					// transitions start together; the popup stack is left untouched.
					if (waitAnimationEnd)
					{
						currentMenu.OnWillDisappear(() =>
						{
							requestedMenu.OnWillAppear();
						});
					}
					else
                    {
						currentMenu.OnWillDisappear();
						requestedMenu.OnWillAppear();
					}
				}
			}
			else
			{
				requestedMenu.OnWillAppear();
				if (requestedMenu.IsPopup)
					Enqueue(requestedMenu);
			}

			// Popups never become currentMenu, so Close and CloseAll reveal the non-popup below
			// them.
			if (requestedMenu.IsPopup == false)
			{
				currentMenu = requestedMenu;				
			}
		}

		public void Close<T>() where T : Menu
		{
			Menu requestedMenu = Get<T>();

			if (requestedMenu == null)
			{
				return;
			}

			// Non-popup menus are only replaced through Present, never closed here.
			if (requestedMenu.IsPopup == false)
			{
				return;
			}

			Dequeue(requestedMenu);
			
			Menu menuToBeRevealed = currentMenu;

			if (popups.Count > 0)
			{
				menuToBeRevealed = popups.Last();
			}

			// With no current menu and no other popup, nothing is revealed.
			menuToBeRevealed?.OnWillBeRevealed();

			requestedMenu.OnWillDisappear(() =>
			{
				menuToBeRevealed?.OnIsRevealed();
			});
		}

        public void CloseAll()
        {
			// Starts each popup's disappear transition and empties popups; the current menu is
			// revealed once the topmost popup has gone.
			Menu topmost = GetPresentingPopup();
			if (topmost != null)
				currentMenu?.OnWillBeRevealed();
			foreach (var popup in popups)
			{
				popup.OnWillDisappear(popup == topmost ? () => currentMenu?.OnIsRevealed() : (System.Action)null);
			}
			popups.Clear();
        }

		void Enqueue(Menu menu)
		{
			// Removing first keeps one node per menu and moves a re-presented popup to the top.
			if (popups.Contains(menu))
				popups.Remove(menu);

			popups.AddLast(menu);
		}

		void Dequeue(Menu menu)
		{
			if (popups.Contains(menu))
				popups.Remove(menu);
		}

        public List<Type> GetAllActivePopupTypes()
        {
			List<Type> menuTypes = new List<Type>();

			if (popups == null)
            {
				return menuTypes;
			}

			foreach (var popup in popups)
            {
				menuTypes.Add(popup.GetType());
            }

			return menuTypes;
        }

		public Menu GetPresentingPopup()
        {
			if (popups != null && popups.Count > 0)
			{
				return popups.Last.Value;
			}

			return null;
        }
	}
}
