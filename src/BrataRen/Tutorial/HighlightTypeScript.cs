/*
 * Lets a scene object expose the HighlightType assigned in the Inspector.
 */
using UnityEngine;

namespace BrataRen.Tutorial {
	public class HighlightTypeScript : MonoBehaviour {

		[SerializeField]
		private HighlightType type;
	
		public HighlightType GetType() {
			return type;
		}
	}
}
