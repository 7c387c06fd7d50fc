using System;
using System.Collections.Generic;

namespace Lormerex.Core
{
	/// <summary>
	/// Delivers an event to the listeners of its exact type: at once with Trigger, on the next
	/// step with Enqueue.
	/// </summary>
	public class EventManager
	{
		public delegate void EventDelegate<T>(T e) where T : IEvent;

		Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();
		List<IEvent> queue = new List<IEvent>();

		public void AddListener<T>(EventDelegate<T> listener) where T : IEvent
		{
			if (!listeners.ContainsKey(typeof(T))) listeners[typeof(T)] = new List<Delegate>();
			listeners[typeof(T)].Add(listener);
		}

		public void RemoveListener<T>(EventDelegate<T> listener) where T : IEvent
		{
			if (listeners.ContainsKey(typeof(T))) listeners[typeof(T)].Remove(listener);
		}

		public void Trigger(IEvent evt)
		{
			List<Delegate> list;
			if (!listeners.TryGetValue(evt.GetType(), out list)) return;
			foreach (Delegate d in list.ToArray()) d.DynamicInvoke(evt);
		}

		public void Enqueue(IEvent evt)
		{
			queue.Add(evt);
		}

		public void doStep(float dt)
		{
			IEvent[] pending = queue.ToArray();
			queue.Clear();
			foreach (IEvent evt in pending) Trigger(evt);
		}

		public void Quit()
		{
			listeners.Clear();
			queue.Clear();
		}
	}
}
