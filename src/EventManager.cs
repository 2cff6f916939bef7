using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands game events to the handlers subscribed to the event's class name. A queued event is
/// delivered on the manager's next update, after the code that queued it has finished its work
/// (a handler may read a statistic set right after the event was queued); events queued while
/// delivering wait for the update after. Handlers may detach themselves while handling.
/// </summary>
public class EventManager : MonoBehaviour
{
	private static EventManager mInstance;
	public static EventManager instance { get { return mInstance; } }

	private Dictionary<string, List<DelegateEventHandler>> handlers = new Dictionary<string, List<DelegateEventHandler>>();
	private Queue<IEvent> eventQueue = new Queue<IEvent>();

	private void Awake()
	{
		mInstance = this;
	}

	/// <summary>
	/// Returns false if the handler already listens for the event.
	/// </summary>
	public bool AddListener(IEventListener listener, string eventName, DelegateEventHandler handler)
	{
		List<DelegateEventHandler> list;
		if (!handlers.TryGetValue(eventName, out list))
		{
			list = new List<DelegateEventHandler>();
			handlers.Add(eventName, list);
		}
		if (list.Contains(handler))
		{
			return false;
		}
		list.Add(handler);
		return true;
	}

	/// <summary>
	/// The handler may be a new delegate for the same method and object; returns false if it was
	/// not listening.
	/// </summary>
	public bool DetachListener(IEventListener listener, string eventName, DelegateEventHandler handler)
	{
		List<DelegateEventHandler> list;
		return handlers.TryGetValue(eventName, out list) && list.Remove(handler);
	}

	/// <summary>
	/// Returns false, dropping the event, when nothing listens for it.
	/// </summary>
	public bool QueueEvent(IEvent evt)
	{
		List<DelegateEventHandler> list;
		if (!handlers.TryGetValue(evt.GetType().Name, out list) || list.Count == 0)
		{
			return false;
		}
		eventQueue.Enqueue(evt);
		return true;
	}

	private void Update()
	{
		for (int n = eventQueue.Count; n > 0; n--)
		{
			IEvent evt = eventQueue.Dequeue();
			foreach (DelegateEventHandler handler in handlers[evt.GetType().Name].ToArray())
			{
				handler(evt);
			}
		}
	}
}
