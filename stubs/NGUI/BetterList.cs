// Stand-in for NGUI's BetterList<T> (no NGUI here): a growable array with a public size, as the callers index it.
using System.Collections.Generic;

public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
		buffer[size++] = item;
	}

	public bool Contains(T item)
	{
		return IndexOf(item) >= 0;
	}

	public int IndexOf(T item)
	{
		EqualityComparer<T> cmp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i)
			if (cmp.Equals(buffer[i], item)) return i;
		return -1;
	}

	/// <summary>Removes the first match, keeping the order of the rest.</summary>
	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		--size;
		System.Array.Copy(buffer, i + 1, buffer, i, size - i);
		buffer[size] = default(T);
		return true;
	}

	public void Clear()
	{
		System.Array.Clear(buffer, 0, size);
		size = 0;
	}
}
