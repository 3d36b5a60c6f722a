/*
 * Loads the tutorial's step and event definitions from two JSON text resources when Start runs,
 * and tracks the current step together with the one before it. Progress that must outlast the
 * session is kept in GameServices.DB under fixed keys: whether the whole tutorial is done, which
 * events are done, and the event name to resume at. The lookups over the loaded arrays need Start
 * to have run first, since both arrays stay null until then.
 */
using BrataRen.MenuSystem;
using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.Framework.Services {
    public class TutorialManager : IProvider, IService {
        private TutorialStepData[] tutorialStepData;
        private TutorialEventData[] tutorialEventData;
        private TutorialStepData prevStepData;
        private TutorialStepData currentStepData;

        public void Awake() { }

        public void Start() {
            LoadTutorialData();
        }

        private void LoadTutorialData() {
            TextAsset textAsset = Resources.Load<TextAsset>("TutorialData/tutorialSteps");
            tutorialStepData = JsonConvert.DeserializeObject<TutorialStepData[]>(textAsset.text);
            TextAsset eventAsset = Resources.Load<TextAsset>("TutorialData/tutorialEvents");
            tutorialEventData = JsonConvert.DeserializeObject<TutorialEventData[]>(eventAsset.text);
        }

        public TutorialStepData[] GetTutorialStepDatas() {
            return tutorialStepData;
        }

        /// <summary>
        /// The old current step moves into prevStepData, so passing null records the finished step
        /// as previous and clears the current one.
        /// </summary>
        public void SetCurrentTutorialStepData(TutorialStepData stepData) {
            prevStepData = currentStepData;
            currentStepData = stepData;
        }

        public TutorialStepData GetCurrentTutorialStepData() {
            return currentStepData;
        }

        public TutorialStepData GetPrevTutorialStepData() {
            return prevStepData;
        }

        /// <summary>
        /// Linear search that returns the first event whose eventName matches, or null when none
        /// does; eventName must not be null, since Equals is called on it.
        /// </summary>
        public TutorialEventData GetTutorialEventData(string eventName)
        {
            for (int i = 0; i < tutorialEventData.Length; i++)
            {
                if (eventName.Equals(tutorialEventData[i].eventName))
                {
                    return tutorialEventData[i];
                }
            }
            return null;
        }

        public TutorialEventData[] GetTutorialEventDatas() {
            return tutorialEventData;
        }
		
		public bool IsTutorialDone() {
            return GameServices.DB.GetBool("tutorial", false);
		}

		public void SetTutorialDone() {
			GameServices.DB.SetBool("tutorial", true, true);
		}

        /// <summary>
        /// Each event's flag lives under its own key, the name plus "_Done", so "tutorialStart" is
        /// stored as "tutorialStart_Done".
        /// </summary>
        public bool IsEventDone(string eventName) {
            return GameServices.DB.GetBool(eventName + "_Done", false);
        }

        public void SetEventDone(string eventName) {
            GameServices.DB.SetBool(eventName + "_Done", true, true);
        }

        /// <summary>
        /// Returns "tutorialStart" when nothing has been stored yet, which is how a first run
        /// begins at the start.
        /// </summary>
        public string GetTutorialEventName() {
            return GameServices.DB.GetString("tutorialeventname", "tutorialStart");
        }

        public void SetTutorialEventName(string eventName) {
            GameServices.DB.SetString("tutorialeventname", eventName, true);
        }

        public void Destroy() {}
    }
}
