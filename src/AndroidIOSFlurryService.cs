/*
 * Wraps the auto-created cross-scene FlurryAnalytics singleton so analytics calls can be made
 * through the FlurryService interface. InitService starts the session once with a fixed key. Every
 * logging overload then forwards its arguments unchanged to the matching singleton method.
 */
using UnityEngine;
using System.Collections.Generic;
using KHD;

/// <summary>
/// Android ios flurry service where we stick to calling flurry through the actual code
/// </summary>
public class AndroidIOSFlurryService : FlurryService , AutoInitService
{
    public void InitService(ServiceLocator s)
    {
        StartSession("YOUR_FLURRY_API_KEY");
    }

	public void StartSession (string APIKey)
	{
        // The same key is passed for both key arguments, with false as the third argument.
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.StartSession(APIKey, APIKey, false);
	}

    public void LogEvent(string eventName)
    {
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent(eventName);
    }
    public void LogEvent(string eventName, bool isTimed)
    {
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent(eventName, isTimed);
    }
    public void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters(eventName, parameters);
    }
    public void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters(eventName, parameters, isTimed);
    }
    public void EndTimedEvent(string eventName)
    {
        // With no parameters given, null is forwarded, so the singleton closes the timed event
        // without extra data.
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.EndTimedEvent(eventName, null);
    }
    public void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
    {
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.EndTimedEvent(eventName, parameters);
    }
}
