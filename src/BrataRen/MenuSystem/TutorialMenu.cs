/*
 * Paged tutorial viewer that shows one sprite from the tutorials array at a time. Previous and
 * next buttons step through the pages, and input reactive systems are switched off while it is
 * open.
 */
namespace BrataRen.MenuSystem
{
	using UnityEngine;
	using UnityEngine.UI;

	public class TutorialMenu : Menu
	{     
		[SerializeField] private Button previous;
		[SerializeField] private Button next;
		[SerializeField] private Button close;
        [SerializeField] private Image tutorialImage;
        [SerializeField] private Sprite[ ] tutorials;

        /// <summary>
        /// Index into tutorials of the page shown; it is reset to 0 each time the menu appears.
        /// </summary>
        private int tutorialStep;

        private void Start()
		{
			next.onClick.AddListener(OnClickNextButton);
			previous.onClick.AddListener(OnClickPreviousButton);
            close.onClick.AddListener( OnClickCloseButton );
        }

		private void OnDestroy()
		{
			next.onClick.RemoveAllListeners();
            close.onClick.RemoveAllListeners();
		}

		private void OnClickPreviousButton()
		{
            // Stops at the first page, so previous on page 0 just redraws that page.
            if( tutorialStep > 0 )
                tutorialStep--;

            EnableTutorial( tutorialStep );
        }

		private void OnClickNextButton()
		{
            tutorialStep++;

            // Stepping past the last page closes the menu. With 3 sprites, next on step 2 makes
            // step 3 and closes.
            if( tutorialStep < tutorials.Length )
                EnableTutorial( tutorialStep );
            else
                menuManager.Close<TutorialMenu>( );
        }

        private void OnClickCloseButton( )
        {
            SystemController.singleton._InputSystems.ActivateReactiveSystems( );
            menuManager.Close<TutorialMenu>( );
        }

        protected override void OnBeforeAppear()
		{
			base.OnBeforeAppear();

            // Every presentation starts again at the first page, with input off. The close button
            // turns input back on.
            tutorialStep = 0;
            SystemController.singleton._InputSystems.DeactivateReactiveSystems( );

            EnableTutorial( tutorialStep );
        }

        /// <summary>
        /// An empty array or an out-of-range step leaves the view unchanged. Otherwise previous
        /// hides on the first page and next hides on the last, so with a single sprite both are
        /// hidden.
        /// </summary>
        private void EnableTutorial( int step )
        {
            if( tutorials.Length == 0 )
                return;

            if( step >= tutorials.Length )
                return;

            previous.gameObject.SetActive( step != 0 );
            next.gameObject.SetActive( step != tutorials.Length - 1 );

            tutorialImage.sprite = tutorials[ step ];
        }
    }
}
