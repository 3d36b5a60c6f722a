/*
 * Wraps analytics tracking so every event goes through SendEvent, which adds a stored "game_index"
 * value to the data before passing it to GameServices.Analytics. The other helpers build the
 * key/value dictionary for UI, start, end and tutorial events.
 */
using BrataRen;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsUtils
{
	public static void SendEvent(string eventName, Dictionary<string, string> eventData = null)
	{
		if (eventData == null)
			eventData = new Dictionary<string, string>();

		// Dictionary.Add throws if the data already holds a "game_index" key. A dictionary passed
		// in by the caller is changed in place.
		eventData.Add("game_index", GameServices.DB.GetInt("game_index", 0).ToString());
		GameServices.Analytics.TrackEvent(eventName, eventData);
	}

	public static void SendUIEvent(string type, string screen)
	{
		SendEvent("ui", new Dictionary<string, string>
		{
			{ "type", type },
			{ "screen", screen },
			{ "ms_timestamp", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString() }
		});
	}

	public static void SendStartEvent(string type)
	{
		SendEvent("start", new Dictionary<string, string>{ { "type", type } });
	}

	public static void SendEndEvent(string type, float duration)
	{
        SendEvent("endgame", new Dictionary<string, string>
		{
			{ "type", type },
			{ "duration", duration.ToString(System.Globalization.CultureInfo.InvariantCulture) },
		});
	}

	public static void SendTutorialEvent(string stepName, string stepId, string tutorialType = "")
	{
		string stepNumber = "-1";
		if(stepId.Contains("Step"))
        {
			// The step number is stepId with its first "Step" removed, so "Step3" gives "3". Ids
			// without "Step" report "-1".
			stepNumber = stepId.Remove(stepId.IndexOf("Step", StringComparison.Ordinal), "Step".Length);
        }

		SendEvent("tutorial_funnel", new Dictionary<string, string>
		{
			{ "name", stepName },
			{ "step", stepNumber },
			{ "type", tutorialType },
		});
	}
}
