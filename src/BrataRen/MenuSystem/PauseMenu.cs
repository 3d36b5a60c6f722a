/*
 * Pause overlay that freezes game time while shown and restores it when hidden, showing the
 * current score live through a score listener entity. Resume returns to InGameMenu and re-enables
 * input reactive systems. Home also returns to InGameMenu but ends the game through
 * Main.Instance.EndGame(true).
 */
namespace BrataRen.MenuSystem
{
    using UnityEngine;
    using UnityEngine.UI;

    public class PauseMenu : Menu, IScoreListener
    {
        private Contexts _contexts;

        public Button resume;
		public Button home;
        public TMPro.TextMeshProUGUI score;

		private void Start()
		{
			_contexts = Contexts.sharedInstance;
			resume.onClick.AddListener(OnClickResumeButton);
			home.onClick.AddListener(OnClickHomeButton);
			         
            _contexts.game.CreateEntity(  ).AddScoreListener( this );

            UpdateUI();
		}

		private void OnDestroy()
		{
			resume.onClick.RemoveAllListeners();
		    home.onClick.RemoveAllListeners();
		}

		/// <summary>
		/// Copies the context's current score into the label; OnScore keeps it up to date after
		/// that.
		/// </summary>
		private void UpdateUI()
		{
            score.text = _contexts.game.score.value.ToString( );
        }

		protected override void OnBeforeAppear()
		{
			base.OnBeforeAppear();
			// A time scale of 0 stops scaled time, so anything driven by Time.deltaTime or
			// WaitForSeconds halts until OnAfterDisappear sets the scale back to 1.
			Time.timeScale = 0f;
		}

		protected override void OnAfterDisappear()
		{
			base.OnAfterDisappear();
			Time.timeScale = 1f;
		}

		private void OnClickResumeButton()
		{
            GameServices.Audio.PlayEffect( "uitap" );
			AnalyticsUtils.SendUIEvent("resume", GetType().Name);
			menuManager.Present<InGameMenu>();

            // Reverses the deactivation done by InGameMenu's pause button.
            SystemController.singleton._InputSystems.ActivateReactiveSystems();
        }
		
		private void OnClickHomeButton()
        {
            GameServices.Audio.PlayEffect( "uitap" );
			AnalyticsUtils.SendUIEvent("leave", GetType().Name);
			menuManager.Present<InGameMenu>();

            Main.Instance.EndGame( true );
        }

		private void OnClickSoundButton()
		{
			GameServices.Audio.ToggleAudio();
			AnalyticsUtils.SendUIEvent(GameServices.Audio.IsMuted() ? "sound_off" : "sound_on", GetType().Name);
			UpdateUI();
		}

		/// <summary>
		/// Logs a "rating" event and, on Android, opens the store page for this app's identifier.
		/// On other platforms it only logs.
		/// </summary>
		private void OnClickRateButton()
		{
            GameServices.Audio.PlayEffect( "uitap" );
			AnalyticsUtils.SendUIEvent("rating", GetType().Name);

            switch( Application.platform )
            {
                case RuntimePlatform.Android:
                    Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                    break;
                case RuntimePlatform.IPhonePlayer:
                    break;
            }
        }

		private void OnClickTutorialButton()
        {
            GameServices.Audio.PlayEffect( "uitap" );
            AnalyticsUtils.SendUIEvent( "tutorial", GetType().Name );
            menuManager.Present<TutorialMenu>();
		}

        public void OnScore( GameEntity entity, int value )
        {
            score.text = value.ToString(  );
        }
    }
}
