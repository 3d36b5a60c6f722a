/*
 * Serializable settings for one direction of a TransitionController: which effects run, their
 * duration and easing, and where a slide starts or ends.
 */
using UnityEngine;



namespace BrataRen.MenuSystem

{

	[System.Serializable]

	public class Transition

	{

		[SerializeField]

		public SlideType slideType;



		[SerializeField]

		public RectTransform slideTransform;



		[SerializeField]

		public float duration = 1f;



		[SerializeField]

		public LeanTweenType easing = LeanTweenType.linear;



		[SerializeField, EnumFlags]

		public TransitionType transition = TransitionType.Fade;



		[SerializeField]

		public SlideTarget slideTarget = SlideTarget.Down;



		/// <summary>
		/// Used only when slideType is Position.
		/// </summary>
		[SerializeField]

		public Vector2 slidePosition = Vector2.zero;

	}

}
