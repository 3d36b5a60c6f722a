/*
 * Static publish/subscribe registry that maps tutorial event names to handlers, each of which is
 * called with the event name.
 */
using BrataRen.Framework;
using BrataRen.Framework.Services;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Tutorial {

    public static class TutorialBus {
        static readonly Dictionary<string, List<System.Action<string>>> tutorialEvents = new Dictionary<string, List<System.Action<string>>>();

        public static void PublishGameEvent(string e) {
            // A null or never-subscribed name only logs; a name whose handlers were all removed
            // keeps its empty list and publishes to nobody.
            if (e == null || !tutorialEvents.ContainsKey(e)) {
                Debug.Log("<color=red>ERROR: </color> Tutorial Event " + e + " is not published.");
                return;
            }
            // Handlers run over a copy, so a handler that subscribes or unsubscribes during
            // dispatch doesn't change the list being enumerated.
            List<System.Action<string>> destructList = new List<System.Action<string>>(tutorialEvents[e]);
            foreach (System.Action<string> a in destructList) {
                a(e);
            }
		}

		public static void SubscribeGameEvent(string e, System.Action<string> a) {
            if (!tutorialEvents.ContainsKey(e)) {
                tutorialEvents.Add(e, new List<System.Action<string>>());
            }
            // Adding the same handler twice makes it run twice per publish; Remove drops one
            // occurrence.
            tutorialEvents[e].Add(a);
        }

        public static void UnSubscribeGameEvent(string e, System.Action<string> a) {
            if (tutorialEvents.ContainsKey(e)) {
                tutorialEvents[e].Remove(a);
            }
		}
    }
}
