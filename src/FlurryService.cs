using System.Collections.Generic;

/// <summary>
/// Analytics events; a timed event runs until EndTimedEvent is called with its name.
/// </summary>
public interface FlurryService
{
	void LogEvent(string eventName);
	void LogEvent(string eventName, Dictionary<string, string> parameters);
	void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed);
	void EndTimedEvent(string eventName);
}
