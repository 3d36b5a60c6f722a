/*
 * Title-screen menu that wires the play, sound, tutorial and GDPR buttons and keeps the highscore
 * label current through a listener entity. It also shows the mute state on the sound ToggleButton.
 * Play switches to InGameMenu and then starts a game through Main.Instance.Play.
 */
namespace BrataRen.MenuSystem
{
	using UnityEngine;
	using UnityEngine.UI;

	public class MainMenu : Menu, IHighscoreListener
	{
        private Contexts _contexts;

        public Button play;
		public Button sound;
		public Button tutorial;
		public Button gdpr;
        public TMPro.TextMeshProUGUI highscore;

        private void Start()
		{
            _contexts = Contexts.sharedInstance;
			play.onClick.AddListener(OnClickPlayButton);
			sound.onClick.AddListener(OnClickSoundButton);
			tutorial.onClick.AddListener(OnClickTutorialButton);
			gdpr.onClick.AddListener(OnClickGDPRButton);

			_contexts.game.CreateEntity().AddHighscoreListener(this);
			highscore.text = _contexts.game.highscore.value.ToString();

			UpdateUI();
		}

		private void OnDestroy()
		{
			play.onClick.RemoveAllListeners();
			sound.onClick.RemoveAllListeners();
		}

		/// <summary>
		/// Reads the mute state from the audio service and passes its inverse to the ToggleButton
		/// on the sound button, so the "on" sprite shows while sound plays.
		/// </summary>
		private void UpdateUI()
		{
			bool isSoundOn = ! GameServices.Audio.IsMuted();
			sound.GetComponent<ToggleButton>().Toggle(isSoundOn);
		}

		private void OnClickPlayButton()
		{
            GameServices.Audio.PlayEffect("play");
			AnalyticsUtils.SendUIEvent("play", GetType().Name);
			menuManager.Present<InGameMenu>();

            Main.Instance.Play( );
        }

		private void OnClickSoundButton()
		{	
			GameServices.Audio.ToggleAudio();
			// The event name is chosen after toggling, so it records the new state: muting sends
			// "sound_off".
			AnalyticsUtils.SendUIEvent(GameServices.Audio.IsMuted() ? "sound_off" : "sound_on", GetType().Name);
			UpdateUI();
		}

		/// <summary>
		/// Plays the tap sound and logs a "rating" event. On Android it opens the store page for
		/// this app's identifier, and on iPhone it does nothing more. It then presents the tutorial
		/// menu.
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
            
			menuManager.Present<TutorialMenu>();
		}

		private void OnClickTutorialButton()
        {
            GameServices.Audio.PlayEffect( "uitap" );
			AnalyticsUtils.SendUIEvent("tutorial", GetType().Name);
			menuManager.Present<TutorialMenu>();
		}

		private void OnClickGDPRButton()
        {
            GameServices.Audio.PlayEffect( "uitap" );
			GameServices.GDPR.ShowPrivacyPolicySettings();
		}

        public void OnHighscore( GameEntity entity, int value )
        {
            highscore.text = value.ToString();
        }
    }
}
