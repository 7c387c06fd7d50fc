using System;
using System.Collections.Generic;

/// <summary>
/// Keeps stored items for reuse; Get makes a new one when none is stored.
/// </summary>
public class ObjectPool<T>
{
	Stack<T> items = new Stack<T>();
	Func<T> factory;

	public ObjectPool(int initialCount, Func<T> _factory)
	{
		factory = _factory;
		for (int i = 0; i < initialCount; i++) items.Push(factory());
	}

	public T Get()
	{
		return items.Count > 0 ? items.Pop() : factory();
	}

	public void Store(T item)
	{
		items.Push(item);
	}
}
