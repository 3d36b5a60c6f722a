using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.Tutorial {
	/// <summary>
	/// Shows one tutorial step: the shadow with its highlight, the dialogue and the next button.
	/// </summary>
	public class TutorialPopup : MonoBehaviour {
		/// <summary>
		/// Holds an Image and the MaskController whose highlightMask is the highlight.
		/// </summary>
		public GameObject shadow;
		public RectTransform highlight;
		public TMPro.TextMeshProUGUI dialogue;
		public Button next;

		private void Start() {
			next.onClick.AddListener(OnClickNextButton);
		}

		private void OnDestroy() {
			next.onClick.RemoveAllListeners();
		}

		private void OnClickNextButton() {
			TutorialController.Instance.PublishNextEvent();
		}

		/// <summary>
		/// The highlight while the shown step has one, else null.
		/// </summary>
		public RectTransform GetHighlightRect() {
			return highlight.gameObject.activeInHierarchy ? highlight : null;
		}

		public void Show(TutorialStepData stepData) {
			gameObject.SetActive(true);

			TransfomData hl = stepData.hlTransform;
			highlight.anchoredPosition = new Vector2(hl.positionX, hl.positionY);
			highlight.sizeDelta = new Vector2(hl.sizeX, hl.sizeY);
			highlight.pivot = new Vector2(hl.pivotX, hl.pivotY);
			highlight.gameObject.SetActive(stepData.isHighlight);

			MaskController maskController = shadow.GetComponent<MaskController>();
			maskController.radius = stepData.hlCurveRadius;
			maskController.feather = stepData.hlFeather;

			dialogue.gameObject.SetActive(stepData.isDialogue);
			if (stepData.isDialogue) {
				dialogue.text = stepData.textDatas[0].textString;
			}

			next.gameObject.SetActive(stepData.isNextButtonActive);
		}
	}
}
