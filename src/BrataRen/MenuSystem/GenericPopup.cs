/*
 * Popup whose single button closes itself through the menu manager.
 */
using UnityEngine;

using UnityEngine.UI;



namespace BrataRen.MenuSystem

{

	public class GenericPopup : Menu

	{

		public Button button;



		void Start()

		{

			button.onClick.AddListener(OnClickButton);

		}



		void OnDestroy()

		{

			button.onClick.RemoveAllListeners();

		}



		private void OnClickButton()

		{

			// Close<GenericPopup> then reveals the popup or menu lying beneath.
			this.menuManager.Close<GenericPopup>();

		}

	}

}
