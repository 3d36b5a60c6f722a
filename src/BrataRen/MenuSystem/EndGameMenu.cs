/*
 * End-of-game screen that shows the score held in the shared game context and offers two buttons.
 * Replay presents InGameMenu and restarts play, and home presents MainMenu.
 */
using TMPro;

using UnityEngine;

using UnityEngine.UI;



namespace BrataRen.MenuSystem

{

	public class EndGameMenu : Menu

	{

		public Button replay;

		public Button home;

		public TextMeshProUGUI score;



		void Start()

		{

			replay.onClick.AddListener(OnClickReplayButton);

			home.onClick.AddListener(OnClickHomeButton);



			// The score is read here and again in OnBeforeAppear, so it is current on every
			// showing and not only the first.
			score.text = Contexts.sharedInstance.game.score.value.ToString();

		}



		void OnDestroy()

		{

			replay.onClick.RemoveAllListeners();

			home.onClick.RemoveAllListeners();

		}



		private void UpdateUI()

		{

			score.text = Contexts.sharedInstance.game.score.value.ToString();

		}



		private void OnClickReplayButton()

		{

			GameServices.Audio.PlayEffect("uitap");

			AnalyticsUtils.SendUIEvent("restart", this.GetType().Name);



			// InGameMenu is presented before Main.Instance.Play() runs.
			this.menuManager.Present<InGameMenu>();



			Main.Instance.Play();

		}



		private void OnClickHomeButton()

		{

			GameServices.Audio.PlayEffect("uitap");



			this.menuManager.Present<MainMenu>();

		}



		protected override void OnBeforeAppear()

		{

			base.OnBeforeAppear();



			UpdateUI();

		}

	}

}
