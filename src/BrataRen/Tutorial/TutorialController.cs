/*
 * Drives the tutorial scene: it subscribes to every step's triggering event on the TutorialBus and
 * shows the matching step in the popup when one fires. When a step is finished through
 * PublishNextEvent, it records the step and publishes the step's follow-up event. Step state and
 * persistent progress live in GameServices.TutorialManager, so this class reads them back on each
 * call rather than keeping its own copy. IsInsideHighlight tests a screen point against the
 * popup's highlight rect, shrunk by a margin derived from the MaskController's radius and feather.
 */
using BrataRen.Framework;
using BrataRen.Framework.Services;
using BrataRen.MenuSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.Tutorial {
	public class TutorialController : MonoBehaviour {
		public GameObject popup;

		[HideInInspector]
		public List<string> eventNames;

		private float paddingForHighlight;
		MaskController maskController = null;
		private static TutorialController instance;
		/// <summary>
		/// Falls back to a scene search when accessed before Awake has set the field.
		/// </summary>
		public static TutorialController Instance
		{
			get
			{
				if (instance == null)
				{
					instance = (TutorialController)FindObjectOfType(typeof(TutorialController));
				}

				return instance;
			}
		}

		private void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}

			maskController = popup.GetComponent<TutorialPopup>().shadow.GetComponent<MaskController>();
			paddingForHighlight = 10;
		}

		public void PublishNextEvent() {
			TutorialStepData stepData = GameServices.TutorialManager.GetCurrentTutorialStepData();
			if (stepData == null) {
				return;
			}
			// Read before CompleteStep, because CompleteStep clears the current step, and that
			// moves the completed step into the previous slot.
			TutorialStepData prevStepData = GameServices.TutorialManager.GetPrevTutorialStepData();
			CompleteStep(stepData);
			// The follow-up event is published when there is no previous step, the previous step
			// named no follow-up, or it named exactly this step's trigger; "tutorialStepEnd" goes
			// out even if already marked done, other events only while not done.
			if (prevStepData == null || string.IsNullOrEmpty(prevStepData.eventToTrigger) || prevStepData.eventToTrigger.Equals(stepData.eventTriggeredBy)) {
				if ("tutorialStepEnd".Equals(stepData.eventToTrigger) || !GameServices.TutorialManager.IsEventDone(stepData.eventToTrigger)) {
					TutorialBus.PublishGameEvent(stepData.eventToTrigger);
				}
			}
		}

		void CompleteStep(TutorialStepData sData) {
			// Every step's eventTriggeredBy must match a loaded event, since a null result makes
			// the next line throw.
			TutorialEventData eventData = GameServices.TutorialManager.GetTutorialEventData(sData.eventTriggeredBy);
			string tutorialName = eventData.tutorialName;
			GameServices.TutorialManager.SetEventDone(eventData.eventName);
			GameServices.TutorialManager.SetCurrentTutorialStepData(null);
			GameServices.TutorialManager.SetTutorialEventName(string.Empty);

			AnalyticsUtils.SendTutorialEvent(sData.stepName, sData.stepId, tutorialName);
		}

		public bool IsInsideHighlight(Vector2 screenPosition) {
			RectTransform rectT = popup.GetComponent<TutorialPopup>().GetHighlightRect();

			if (rectT != null) {
				// An overlay canvas needs a null camera for the screen-to-local conversion.
				Camera cam = (rectT.GetComponentInParent<Canvas>().renderMode == RenderMode.ScreenSpaceOverlay) ? null : Camera.main;
				Vector2 mousePos;
				if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectT, screenPosition, cam, out mousePos)) {
					// For example, feather 0.1 and radius 0.5 give a padding of 10 + 5 = 15.
					paddingForHighlight = maskController.feather * 100.0f + maskController.radius * 10.0f;
					Vector2 highlightSize = rectT.sizeDelta;

					// Locally the rect spans -w*pivot to w*(1-pivot), and each side is pulled in
					// by padding*(1-pivot); with w = 200, pivot 0.5 and padding 15, x is accepted
					// from -92.5 to 92.5.
					if (mousePos.x >= -((highlightSize.x * rectT.pivot.x) - (paddingForHighlight - paddingForHighlight * rectT.pivot.x))
						&& mousePos.x <= highlightSize.x - highlightSize.x * rectT.pivot.x - (paddingForHighlight - paddingForHighlight * rectT.pivot.x)) {
						if (mousePos.y >= -(highlightSize.y * rectT.pivot.y - (paddingForHighlight - paddingForHighlight * rectT.pivot.y))
						&& mousePos.y <= highlightSize.y - highlightSize.y * rectT.pivot.y - (paddingForHighlight - paddingForHighlight * rectT.pivot.y)) {
							return true;
						}
					}
				}
			}
			return false;
		}

        public void AddEventNameData(string data) {
            if (eventNames == null) {
                eventNames = new List<string>();
            }
            // Duplicates are skipped so that each event subscribes OnTutorialEvent only once.
            if (!eventNames.Contains(data)) {
                eventNames.Add(data);
            }
        }

		/// <summary>
		/// Unless the tutorial is done, listens for every step's event and for "tutorialStepEnd",
		/// then publishes the stored event, so a new player starts at "tutorialStart" and a
		/// returning one where they left.
		/// </summary>
		void Start() {
			if (GameServices.TutorialManager.IsTutorialDone()) {
				return;
			}
			foreach (TutorialStepData stepData in GameServices.TutorialManager.GetTutorialStepDatas()) {
				AddEventNameData(stepData.eventTriggeredBy);
			}
			AddEventNameData("tutorialStepEnd");
			foreach (string eventName in eventNames) {
				TutorialBus.SubscribeGameEvent(eventName, OnTutorialEvent);
			}
			TutorialBus.PublishGameEvent(GameServices.TutorialManager.GetTutorialEventName());
		}

		/// <summary>
		/// Makes the step that the event triggers current and shows it; "tutorialStepEnd" hides the
		/// popup and marks the tutorial done.
		/// </summary>
		void OnTutorialEvent(string eventName) {
			if ("tutorialStepEnd".Equals(eventName)) {
				popup.SetActive(false);
				GameServices.TutorialManager.SetTutorialDone();
				return;
			}
			foreach (TutorialStepData stepData in GameServices.TutorialManager.GetTutorialStepDatas()) {
				if (eventName.Equals(stepData.eventTriggeredBy)) {
					GameServices.TutorialManager.SetCurrentTutorialStepData(stepData);
					GameServices.TutorialManager.SetTutorialEventName(eventName);
					popup.GetComponent<TutorialPopup>().Show(stepData);
					return;
				}
			}
		}

		/// <summary>
		/// TutorialBus is static, so its subscriptions would outlive this object.
		/// </summary>
		void OnApplicationQuit() {
			foreach (string eventName in eventNames) {
				TutorialBus.UnSubscribeGameEvent(eventName, OnTutorialEvent);
			}
		}
    }
}
