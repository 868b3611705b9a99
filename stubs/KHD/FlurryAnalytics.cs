// Stand-in for the KHD plug-in's FlurryAnalytics, with no network: logs the session and each event
// with its parameters; a timed event's end is logged with how long it ran.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
	public class FlurryAnalytics : SingletonCrossSceneAutoCreate<FlurryAnalytics>
	{
		Dictionary<string, float> m_timedEventStarts = new Dictionary<string, float>();

		/// <summary>
		/// Only androidApiKey is used, and only in the log; iosApiKey and sendErrorsToFlurry are
		/// ignored and no session is opened, unlike the Flurry plug-in, which starts a real
		/// session.
		/// </summary>
		public void StartSession(string iosApiKey, string androidApiKey, bool sendErrorsToFlurry)
		{
			Debug.Log("Flurry: session started with key " + androidApiKey);
		}

		public void LogEvent(string eventName)
		{
			LogEventWithParameters(eventName, null, false);
		}

		public void LogEvent(string eventName, bool isTimed)
		{
			LogEventWithParameters(eventName, null, isTimed);
		}

		public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
		{
			LogEventWithParameters(eventName, parameters, false);
		}

		public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
		{
			if (isTimed)
			{
				m_timedEventStarts[eventName] = Time.realtimeSinceStartup;
			}
			Debug.Log("Flurry: " + (isTimed ? "timed event " : "event ") + eventName + Format(parameters));
		}

		public void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
		{
			float start;
			if (!m_timedEventStarts.TryGetValue(eventName, out start))
			{
				Debug.Log("Flurry: no timed event " + eventName + " to end");
				return;
			}
			m_timedEventStarts.Remove(eventName);
			Debug.Log("Flurry: timed event " + eventName + " ended after " + (Time.realtimeSinceStartup - start) + " s" + Format(parameters));
		}

		static string Format(Dictionary<string, string> parameters)
		{
			if (parameters == null || parameters.Count == 0)
			{
				return "";
			}
			return " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		}
	}
}
