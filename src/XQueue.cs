using System;

/// <summary>
/// Items kept in the order they were added: index 0 is the first one. Clear keeps the storage, so a
/// buffer refilled every frame (GUIStage's mouse hit buffer) does not allocate again.
/// </summary>
public class XQueue<T>
{
	private const int MIN_CAPACITY = 16;

	private T[] _items;
	private int _count;

	public XQueue()
	{
		_items = new T[MIN_CAPACITY];
		_count = 0;
	}

	public int Count
	{
		get { return _count; }
	}

	public T this[int p_index]
	{
		get
		{
			if (p_index < 0 || p_index >= _count) throw new ArgumentOutOfRangeException("p_index");
			return _items[p_index];
		}
	}

	public void Add(T p_item)
	{
		// Doubles the storage when full.
		if (_count == _items.Length)
		{
			Array.Resize(ref _items, _items.Length * 2);
		}
		_items[_count++] = p_item;
	}

	public void Clear()
	{
		// The old items are let go, so the buffer does not keep removed elements alive.
		Array.Clear(_items, 0, _count);
		_count = 0;
	}
}
