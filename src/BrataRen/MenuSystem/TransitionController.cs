/*
 * Animates a RectTransform in and out with fade, scale and slide effects from its In and Out
 * settings, using LeanTween on unscaled time. Awake caches components and the resting anchored
 * position, then precomputes world points just outside the canvas for slides. Appear and Disappear
 * pass one tween reference through the effect helpers, and the completion callback is attached to
 * the last tween created. Disappear stops raycast blocking at once, and Appear restores it only
 * when its transition completes, so the element takes no input while it is moving.
 */
using System;

using UnityEngine;



namespace BrataRen.MenuSystem

{

	[RequireComponent(typeof(RectTransform))]

	[RequireComponent(typeof(CanvasGroup))]



	public class TransitionController : MonoBehaviour

	{

		/// <summary>
		/// With setIgnoreTimeScale(true), the tweens keep running when Time.timeScale is zero.
		/// </summary>
		private bool ignoreTimeScale = true;



		[SerializeField]

		private Transition In;



		[SerializeField]

		private Transition Out;



		private Canvas canvas;

		private CanvasGroup canvasGroup;

		private RectTransform canvasRectTransform;

		private RectTransform parentRectTransform;

		private RectTransform rectTransform;



		/// <summary>
		/// The resting anchored position, read once in Awake. Appear slides back to it, and
		/// Disappear slides away from it.
		/// </summary>
		private Vector2 currentPosition;



		/// <summary>
		/// Only its size is used, to push the slide edges a full element width or height past the
		/// canvas.
		/// </summary>
		private Bounds totalBounds;

		private float cameraLeftEdge;

		private float cameraRightEdge;

		private float cameraTopEdge;

		private float cameraBottomEdge;



		private Vector3 canvasWorldTopLeft;

		private Vector3 canvasWorldTopCenter;

		private Vector3 canvasWorldTopRight;

		private Vector3 canvasWorldMiddleLeft;

		private Vector3 canvasWorldMiddleCenter;

		private Vector3 canvasWorldMiddleRight;

		private Vector3 canvasWorldBottomLeft;

		private Vector3 canvasWorldBottomCenter;

		private Vector3 canvasWorldBottomRight;



		private void Awake()

		{

			canvas = GetComponentInParent<Canvas>();

			canvasGroup = GetComponent<CanvasGroup>();

			canvasRectTransform = canvas.GetComponent<RectTransform>();



			// Slide targets are expressed in the parent's local space, so the parent must have a
			// RectTransform.
			parentRectTransform = transform.parent.GetComponent<RectTransform>();



			rectTransform = GetComponent<RectTransform>();

			currentPosition = rectTransform.anchoredPosition;



			InitBoundaries();

		}



		public void Appear(Action OnTransitionComplete = null)

		{

			LTDescr tween = null;



			// Each helper returns a new tween when its flag is set and otherwise passes the
			// previous one through. The effects start together and share In.duration, so the last
			// tween created finishes with the whole transition.
			tween = Fade(tween, In.easing, In.transition, 0f, 1f, In.duration);

			tween = Scale(tween, In.easing, In.transition, Vector3.zero, Vector3.one, In.duration);

			tween = Slide(tween, In.easing, In.transition, GetPosition(In), currentPosition, In.duration);



			// Adding to a null delegate yields just this action, so Appear always has a callback
			// to schedule.
			OnTransitionComplete += () => canvasGroup.blocksRaycasts = true;



			CompleteTransition(tween, OnTransitionComplete);

		}



		public void Disappear(Action OnTransitionComplete = null)

		{

			// Input is cut before the tweens start, so the element cannot be clicked while it
			// leaves.
			canvasGroup.blocksRaycasts = false;



			LTDescr tween = null;



			tween = Fade(tween, Out.easing, Out.transition, 1f, 0f, Out.duration);

			tween = Scale(tween, Out.easing, Out.transition, Vector3.one, Vector3.zero, Out.duration);

			tween = Slide(tween, Out.easing, Out.transition, currentPosition, GetPosition(Out), Out.duration);



			// If nothing was passed to Disappear, nothing is scheduled on completion.
			CompleteTransition(tween, OnTransitionComplete);

		}



		private void CompleteTransition(LTDescr tween, Action OnTransitionComplete)

		{

			if (OnTransitionComplete != null)

			{

				if (tween != null)

				{

					tween.setOnComplete(OnTransitionComplete);

				}

				else

				{

					// With no effect flags set there is no tween to carry the callback, so it is
					// handed to Util.CallFrameDelayed with 1 instead.
					Util.CallFrameDelayed(1, OnTransitionComplete);

				}

			}

		}



		private void OnAlphaChanged(float value)

		{

			canvasGroup.alpha = value;

		}



		private LTDescr Fade(LTDescr tween, LeanTweenType easing, TransitionType transitionType, float from, float to, float duration)

		{

			if (FlagsHelper.HasFlag(transitionType, TransitionType.Fade))

			{

				// Setting the start value immediately avoids showing the old alpha before the
				// tween's first update. Scale and Slide do the same for scale and position.
				OnAlphaChanged(from);

				tween = LeanTween.value(gameObject, OnAlphaChanged, from, to, duration).setEase(easing).setIgnoreTimeScale(ignoreTimeScale);

			}



			return tween;

		}



		private LTDescr Scale(LTDescr tween, LeanTweenType easing, TransitionType transitionType, Vector3 from, Vector3 to, float duration)

		{

			if (FlagsHelper.HasFlag(transitionType, TransitionType.Scale))

			{

				rectTransform.localScale = from;

				tween = LeanTween.scale(rectTransform, to, duration).setEase(easing).setIgnoreTimeScale(ignoreTimeScale);

			}



			return tween;

		}



		private LTDescr Slide(LTDescr tween, LeanTweenType easing, TransitionType transitionType, Vector3 from, Vector3 to, float duration)

		{

			if (FlagsHelper.HasFlag(transitionType, TransitionType.Slide))

			{

				rectTransform.anchoredPosition = from;

				tween = LeanTween.move(rectTransform, to, duration).setEase(easing).setIgnoreTimeScale(ignoreTimeScale);

			}



			return tween;

		}



		/// <summary>
		/// For Out, a precomputed off-canvas point is converted into the parent's space, and only
		/// one axis of it is kept. Position returns the fixed slidePosition. Transform copies
		/// another RectTransform's anchored position when one is set. Any other case, including
		/// Transform with no target, keeps currentPosition.
		/// </summary>
		private Vector3 GetPosition(Transition transition)

		{

			Vector3 position = currentPosition;



			switch (transition.slideType)

			{

				case SlideType.Out:



					switch (transition.slideTarget)

					{

						case SlideTarget.Up:

							{

								// Only the y of the off-canvas top point is taken. x and z come
								// from the element's local position, so it moves straight up.
								position = parentRectTransform.InverseTransformPoint(canvasWorldTopCenter);

								position = new Vector3(rectTransform.localPosition.x, position.y, rectTransform.localPosition.z);

								break;

							}

						case SlideTarget.Left:

							{

								// Only the x of the left point is taken, so the slide is
								// horizontal.
								position = parentRectTransform.InverseTransformPoint(canvasWorldMiddleLeft);

								position = new Vector3(position.x, rectTransform.localPosition.y, rectTransform.localPosition.z);

								break;

							}

						case SlideTarget.Right:

							{

								position = parentRectTransform.InverseTransformPoint(canvasWorldMiddleRight);

								position = new Vector3(position.x, rectTransform.localPosition.y, rectTransform.localPosition.z);

								break;

							}

						case SlideTarget.Down:

							{

								position = parentRectTransform.InverseTransformPoint(canvasWorldBottomCenter);

								position = new Vector3(rectTransform.localPosition.x, position.y, rectTransform.localPosition.z);

								break;

							}

					}



					break;

				case SlideType.Position:

					{

						position = transition.slidePosition;

						break;

					}

				case SlideType.Transform:

					{

						if (transition.slideTransform != null)

						{

							position = transition.slideTransform.anchoredPosition3D;

						}



						break;

					}

			}



			return position;

		}



		private void InitBoundaries()

		{

			totalBounds = new Bounds(Vector3.zero, Vector3.zero);

			totalBounds.size = new Vector3(rectTransform.rect.width, rectTransform.rect.height, 0f);



			// Each edge is half the canvas plus the full element size. A canvas 1080 wide and an
			// element 400 wide give a right edge of 540 + 400 = 940 and a left edge of -940.
			cameraRightEdge = (canvasRectTransform.rect.width / 2f) + totalBounds.size.x;

			cameraLeftEdge = -cameraRightEdge;



			cameraTopEdge = (canvasRectTransform.rect.height / 2f) + totalBounds.size.y;

			cameraBottomEdge = -cameraTopEdge;



			// These canvas-space points become world points, which GetPosition later converts into
			// the parent's space. They are computed once, so they reflect the sizes at Awake.
			canvasWorldTopLeft = canvasRectTransform.TransformPoint(new Vector3(cameraLeftEdge, cameraTopEdge));

			canvasWorldTopCenter = canvasRectTransform.TransformPoint(new Vector3(0f, cameraTopEdge));

			canvasWorldTopRight = canvasRectTransform.TransformPoint(new Vector3(cameraRightEdge, cameraTopEdge));



			canvasWorldMiddleLeft = canvasRectTransform.TransformPoint(new Vector3(cameraLeftEdge, 0f));

			canvasWorldMiddleCenter = canvasRectTransform.TransformPoint(new Vector3(0f, 0f));

			canvasWorldMiddleRight = canvasRectTransform.TransformPoint(new Vector3(cameraRightEdge, 0f));



			canvasWorldBottomLeft = canvasRectTransform.TransformPoint(new Vector3(cameraLeftEdge, cameraBottomEdge));

			canvasWorldBottomCenter = canvasRectTransform.TransformPoint(new Vector3(0f, cameraBottomEdge));

			canvasWorldBottomRight = canvasRectTransform.TransformPoint(new Vector3(cameraRightEdge, cameraBottomEdge));

		}

	}

}
