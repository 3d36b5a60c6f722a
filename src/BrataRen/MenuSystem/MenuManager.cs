/*
 * Switches between full-screen menus that are children of this object, and stacks popups over
 * them. Initialize must run first. It hands each menu this manager, runs their pre-enable setup
 * and presents SplashScreen. currentMenu holds the one full-screen menu. The popups list keeps
 * open popups in presentation order, with the topmost last. Present either replaces currentMenu or
 * overlays the top item. Close removes a popup and reveals whatever is then on top.
 */
using System.Linq;

using System.Collections.Generic;

using UnityEngine;



namespace BrataRen.MenuSystem

{

	public class MenuManager : MonoBehaviour

	{

		private Menu currentMenu;



		private Menu[] menus;



		private LinkedList<Menu> popups;



		public void Initialize()

		{

			InitializeMenus();



			InitBeforeEnable();



			Present<SplashScreen>();

		}



		private void InitializeMenus()

		{

			menus = GetAll();



			for (int i = 0; i < menus.Length; ++i)

			{

				menus[i].Initialize(this);

			}



			popups = new LinkedList<Menu>();

		}



		private void InitBeforeEnable()

		{

			// The child menus are collected again here rather than reusing the array filled in
			// InitializeMenus.
			menus = GetAll();



			for (int i = 0; i < menus.Length; ++i)

			{

				menus[i].InitStartBeforeEnable();

			}

		}



		private Menu[] GetAll()

		{

			return GetComponentsInChildren<Menu>(true);

		}



		private Menu Get<T>() where T : Menu

		{

			// Returns the first menu assignable to T, including subclasses, or null if none
			// exists.
			return menus.OfType<T>().FirstOrDefault();

		}



		public void Present<T>(bool waitAnimationEnd = false) where T : Menu

		{

			Menu requestedMenu = Get<T>();



			if (requestedMenu == null)

			{

				return;

			}



			// Presenting the current full-screen menu again does nothing. A popup already open is
			// shown again and moved to the top.
			if (currentMenu == requestedMenu)

			{

				return;

			}



			if (currentMenu != null)

			{

				if (requestedMenu.IsPopup)

				{

					Menu menuToBeOverlaid = currentMenu;

					// A new popup overlays the topmost popup, or currentMenu when no popup is
					// open.
					if (popups.Count > 0)

					{

						menuToBeOverlaid = popups.Last();

					}



					menuToBeOverlaid.OnWillBeOverlaid();

					// OnIsOverlaid on the covered menu waits until the popup's appear transitions
					// finish.
					requestedMenu.OnWillAppear(() => { menuToBeOverlaid.OnIsOverlaid(); });



					Enqueue(requestedMenu);

				}

				else

				{

					// With waitAnimationEnd set, the new menu starts appearing only after the old
					// one has finished disappearing. Otherwise both transitions run at once.
					if (waitAnimationEnd)

					{

						currentMenu.OnWillDisappear(() => { requestedMenu.OnWillAppear(); });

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

			}



			// Popups never become currentMenu, so closing them falls back to the full-screen menu.
			if (!requestedMenu.IsPopup)

			{

				currentMenu = requestedMenu;

			}

		}



		public void Close<T>() where T : Menu

		{

			Menu currentPopup = Get<T>();



			if (currentPopup == null)

			{

				return;

			}



			if (!currentPopup.IsPopup)

			{

				return;

			}



			Dequeue(currentPopup);



			// The menu to reveal is the last popup still open after the removal, or else
			// currentMenu.
			Menu menuToBeRevealed = currentMenu;

			if (popups.Count > 0)

			{

				menuToBeRevealed = popups.Last();

			}



			menuToBeRevealed.OnWillBeRevealed();



			currentPopup.OnWillDisappear(() => { menuToBeRevealed.OnIsRevealed(); });

		}



		public void CloseAll()

		{

			foreach (Menu popup in popups)

			{

				popup.OnWillDisappear();

			}

			// Each popup starts its disappear transition, and the list is cleared at once. No
			// reveal hooks run on the menu beneath.
			popups.Clear();

		}



		private void Enqueue(Menu menu)

		{

			// Removing the popup first keeps each popup in the list once, and moves a repeated one
			// to the top.
			if (popups.Contains(menu))

			{

				popups.Remove(menu);

			}



			popups.AddLast(menu);

		}



		private void Dequeue(Menu menu)

		{

			if (popups.Contains(menu))

			{

				popups.Remove(menu);

			}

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
