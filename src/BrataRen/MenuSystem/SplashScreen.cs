/*
 * When shown, scales the logo to GameConfig's scale over the splash duration, then presents
 * MainMenu once that same duration has passed.
 */
namespace BrataRen.MenuSystem
{
	using UnityEngine;
	using UnityEngine.UI;

	public class SplashScreen : Menu
	{
		[SerializeField] private RectTransform logo;
        
		protected override void OnAfterAppear()
		{
			base.OnAfterAppear();
			LeanTween.scale(logo, Vector3.one * GameConfig.Instance.scale, GameConfig.Instance.splashScreenDuration);

			LeanTween.delayedCall(GameConfig.Instance.splashScreenDuration, 
				() => menuManager.Present<MainMenu>()
			);
		}
	}
}
