/*
 * Routes named events to handlers held in one static table keyed by name, so parts publish with
 * Dispatch and react without referencing each other.
 */
using System.Collections.Generic;

public class GameEvents
{
    public delegate void EventData(object data);
    
    public static string LOAD_MAIN_CONFIG  = "LOAD_MAIN_CONFIG";
    public static string CHANGE_URL = "CHANGE_URL";
    public static string ENGINE_CHANGE_STATE = "ENGINE_CHANGE_STATE";
    
	private static Dictionary<string, EventData> eventsList = new Dictionary<string, EventData> ();
	
	public static void addListener(string eventName, EventData handler){
		if(eventsList.ContainsKey(eventName)) eventsList[eventName] += handler;
		else {
            // Seeding with a no-op keeps the entry non-null even after every real handler is
            // removed, so Dispatch can invoke it without a null check.
            EventData temp = (x) => { };
            temp += handler;
			eventsList.Add(eventName, temp);
		}
	}

	public static void removeListener(string eventName, EventData handler){
		if(eventsList.ContainsKey(eventName)) eventsList[eventName] -= handler;
	}

	public static void Dispatch(string eventName, object data){
		if(eventsList.ContainsKey(eventName)) eventsList[eventName](data);
	}
}
