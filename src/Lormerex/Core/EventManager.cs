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

		class Listener
		{
			public Delegate original;
			public Action<IEvent> call;
		}

		Dictionary<Type, List<Listener>> listeners = new Dictionary<Type, List<Listener>>();
		List<IEvent> queue = new List<IEvent>();

		public void AddListener<T>(EventDelegate<T> listener) where T : IEvent
		{
			if (!listeners.ContainsKey(typeof(T))) listeners[typeof(T)] = new List<Listener>();
			listeners[typeof(T)].Add(new Listener { original = listener, call = e => listener((T)e) });
		}

		public void RemoveListener<T>(EventDelegate<T> listener) where T : IEvent
		{
			if (listeners.ContainsKey(typeof(T))) listeners[typeof(T)].RemoveAll(l => l.original.Equals(listener));
		}

		public void Trigger(IEvent evt)
		{
			List<Listener> list;
			if (!listeners.TryGetValue(evt.GetType(), out list)) return;
			foreach (Listener l in list.ToArray()) l.call(evt);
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
