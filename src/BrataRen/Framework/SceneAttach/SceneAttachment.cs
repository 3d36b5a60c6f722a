using System.Collections;
using UnityEngine;

namespace BrataRen.Framework.SceneAttach {
    /// <summary>
    /// Runs coroutines for code that has no MonoBehaviour of its own, on an object that it keeps in
    /// the scene.
    /// </summary>
    public class SceneAttachment : MonoBehaviour {
        private static SceneAttachment instance;

        public static Coroutine AttachCoroutine(IEnumerator routine) {
            if (instance == null) {
                instance = new GameObject("SceneAttachment").AddComponent<SceneAttachment>();
            }
            return instance.StartCoroutine(routine);
        }
    }
}
