// Stand-in for NGUI's BetterList (the NGUI library is not rebuilt here).
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A growable list whose item count is the public field <c>size</c>.
/// </summary>
public class BetterList<T> : IEnumerable<T>
{
    private T[] buffer;
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            T[] grown = new T[(buffer == null) ? 32 : buffer.Length * 2];
            if (buffer != null && size > 0)
            {
                buffer.CopyTo(grown, 0);
            }
            buffer = grown;
        }
        buffer[size++] = item;
    }

    public bool Contains(T item)
    {
        return IndexOf(item) >= 0;
    }

    /// <summary>
    /// Private in this stub, while NGUI's BetterList makes IndexOf public; like NGUI, it gives the
    /// first match under the default equality comparer, or -1.
    /// </summary>
    private int IndexOf(T item)
    {
        if (buffer == null)
        {
            return -1;
        }
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < size; i++)
        {
            if (comparer.Equals(buffer[i], item))
            {
                return i;
            }
        }
        return -1;
    }

    public bool Remove(T item)
    {
        int index = IndexOf(item);
        if (index < 0)
        {
            return false;
        }
        size--;
        for (int i = index; i < size; i++)
        {
            buffer[i] = buffer[i + 1];
        }
        buffer[size] = default(T);
        return true;
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; i++)
        {
            yield return buffer[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
