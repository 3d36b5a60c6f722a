/*
 * Base class for every screen and popup. MenuManager drives it through the internal On* methods,
 * and subclasses react by overriding the empty protected virtual hooks. Appearing or disappearing
 * starts every child TransitionController and records each controller's hash code in a checklist.
 * As each controller reports back, its code is removed. When the list empties, OnDidAppear or
 * OnDidDisappear runs, followed by the callback stored for that transition.
 */
using System;

using System.Collections.Generic;

using UnityEngine;



namespace BrataRen.MenuSystem

{

	public abstract class Menu : MonoBehaviour

	{

		[SerializeField]

		private bool isPopup = false;



		public bool IsPopup => isPopup;



		protected TransitionController[] transitionControllers { get; private set; }



		private Action OnAppearCompleted;

		private Action OnDisappearCompleted;



		protected MenuManager menuManager { get; private set; }



		/// <summary>
		/// Hash codes of controllers whose current transition has not reported completion yet.
		/// </summary>
		private List<int> transitionControllerCheckList;



		internal void Initialize(MenuManager menuManager)

		{

			this.menuManager = menuManager;



			// Passing true includes inactive children, because the menu object may still be
			// disabled at this point.
			transitionControllers = GetComponentsInChildren<TransitionController>(true);

		}



		internal void InitStartBeforeEnable()

		{

			InitBeforeEnable();

		}



		internal void OnWillAppear(Action OnAppearCompleted = null)

		{

			this.OnAppearCompleted = OnAppearCompleted;



			OnBeforeAppear();



			// The object is activated before its controllers start, and the popup is moved last
			// among its siblings so it draws on top.
			gameObject.SetActive(true);



			if (IsPopup)

			{

				transform.SetAsLastSibling();

			}



			// A fresh list replaces any pending one, so a transition started now discards the
			// count left by an unfinished earlier one. With no controllers, nothing reports back
			// and the completion steps never run.
			transitionControllerCheckList = new List<int>();



			foreach (TransitionController transitionController in transitionControllers)

			{

				int hashCode = transitionController.GetHashCode();

				transitionControllerCheckList.Add(hashCode);



				// The per-iteration hashCode copy lets each lambda remove its own entry.
				transitionController.Appear(() => OnTransitionCompleted(hashCode, true));

			}

		}



		internal void OnWillDisappear(Action OnDisappearCompleted = null)

		{

			this.OnDisappearCompleted = OnDisappearCompleted;



			OnBeforeDisappear();



			transitionControllerCheckList = new List<int>();



			foreach (TransitionController transitionController in transitionControllers)

			{

				int hashCode = transitionController.GetHashCode();

				transitionControllerCheckList.Add(hashCode);



				transitionController.Disappear(() => OnTransitionCompleted(hashCode, false));

			}

		}



		internal void OnDidAppear()

		{

			OnAfterAppear();

		}



		internal void OnDidDisappear()

		{

			// The object is deactivated only after every disappear transition has finished.
			gameObject.SetActive(false);



			OnAfterDisappear();

		}



		internal void OnWillBeOverlaid()

		{

			OnBeforeOverlay();

		}



		internal void OnIsOverlaid()

		{

			OnAfterOverlay();

		}



		internal void OnWillBeRevealed()

		{

			OnBeforeReveal();

		}



		internal void OnIsRevealed()

		{

			OnAfterReveal();

		}



		internal bool HandleBackButton()

		{

			// Always returns false.
			return false;

		}



		protected virtual void InitBeforeEnable()

		{

		}



		protected virtual void OnBeforeAppear()

		{

		}



		protected virtual void OnAfterAppear()

		{

		}



		protected virtual void OnBeforeDisappear()

		{

		}



		protected virtual void OnAfterDisappear()

		{

		}



		protected virtual void OnBeforeOverlay()

		{

		}



		protected virtual void OnAfterOverlay()

		{

		}



		protected virtual void OnBeforeReveal()

		{

		}



		protected virtual void OnAfterReveal()

		{

		}



		private void OnTransitionCompleted(int hashCode, bool isAppear)

		{

			transitionControllerCheckList.Remove(hashCode);



			// The menu waits until every controller has reported. The isAppear flag of the last
			// report chooses which completion path runs.
			if (transitionControllerCheckList.Count != 0)

			{

				return;

			}



			if (isAppear)

			{

				OnDidAppear();



				if (OnAppearCompleted != null)

				{

					OnAppearCompleted();

				}

			}

			else

			{

				OnDidDisappear();



				if (OnDisappearCompleted != null)

				{

					OnDisappearCompleted();

				}

			}

		}

	}

}
