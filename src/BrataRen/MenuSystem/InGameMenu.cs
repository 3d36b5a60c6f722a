/*
 * In-game HUD that shows score and highscore and opens the pause menu. Both labels are updated
 * through listener entities registered in the shared game context.
 */
namespace BrataRen.MenuSystem
{
	using UnityEngine;
	using UnityEngine.UI;

	public class InGameMenu : Menu, IScoreListener, IHighscoreListener
	{
		private Contexts _contexts;

		public Button pause;
		public TMPro.TextMeshProUGUI score;
        public TMPro.TextMeshProUGUI highscore;
        
		private void Start()
		{
			_contexts = Contexts.sharedInstance;
			
            // pause
			pause.onClick.AddListener(OnClickPauseButton);
            
            // Registering on fresh entities routes later score and highscore values to OnScore and
            // OnHighscore. The highscore label is filled right away from the context's current
            // value.
            _contexts.game.CreateEntity().AddScoreListener(this);
            _contexts.game.CreateEntity().AddHighscoreListener(this);
            highscore.text = _contexts.game.highscore.value.ToString( );
        }

		private void OnDestroy()
		{
			pause.onClick.RemoveAllListeners();
		}

		private void OnClickPauseButton()
		{
            AnalyticsUtils.SendUIEvent("pause", GetType().Name);
            GameServices.Audio.PlayEffect( "uitap" );
			menuManager.Present<PauseMenu>();

            // Input reactive systems stay off while paused, and PauseMenu's resume button turns
            // them back on.
            SystemController.singleton._InputSystems.DeactivateReactiveSystems();
		}

        public void OnScore( GameEntity entity, int value )
        {
            score.text = value.ToString();
        }

        public void OnHighscore( GameEntity entity, int value )
        {
            highscore.text = value.ToString();
        }
    }
}
