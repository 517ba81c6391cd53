/*
 * Keeps callbacks by event name in one shared instance and calls them synchronously when an event
 * is dispatched; a name with no listeners is ignored.
 */
using System.Collections.Generic;

public delegate void Event_CallBack(object data);

public class EventArg
{
    public enum EventType { Video, Ready }
}

/// <summary>
/// 事件中心：按名字派发，同步调用。派发时遍历监听的副本，监听者可在回调中移除自己。
/// </summary>
public class EventManager
{
    private static EventManager _instance;
    public static EventManager GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EventManager();
            }
            return _instance;
        }
    }

    private Dictionary<string, List<Event_CallBack>> listeners = new Dictionary<string, List<Event_CallBack>>();

    public void AddEventListener(string eventName, Event_CallBack callBack)
    {
        if (!listeners.ContainsKey(eventName))
        {
            listeners[eventName] = new List<Event_CallBack>();
        }
        // Duplicates are kept: a callback added twice runs twice per dispatch and needs two
        // removes.
        listeners[eventName].Add(callBack);
    }

    public void RemoveEventListener(string eventName, Event_CallBack callBack)
    {
        if (listeners.ContainsKey(eventName))
        {
            listeners[eventName].Remove(callBack);
        }
    }

    public void DispatchEvent(string eventName, object data)
    {
        if (listeners.ContainsKey(eventName))
        {
            // Iterating over a copy lets a callback add or remove listeners during the dispatch;
            // those changes take effect from the next dispatch.
            foreach (Event_CallBack callBack in listeners[eventName].ToArray())
            {
                callBack(data);
            }
        }
    }

    public void RemoveAllEvent()
    {
        listeners.Clear();
    }
}
