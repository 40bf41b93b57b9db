/*
 * Growable stack of reusable object slots. Push hands back whatever object is already in the next
 * slot, which is null until one is stored through the indexer, so callers can recycle entries.
 */
using System;

namespace ValtaVik
{
    class HWStack
    {
        object[] m_items;
        int m_size, m_count, m_growth;

        public HWStack(int growth)
        {
            m_growth = growth;
        }

        public int Count
        {
            get { return m_count; }
            set { m_count = value; }
        }

        public int Size
        {
            get { return m_size; }
        }

        public object this[int i]
        {
            get { return (i >= 0 && i < m_size) ? m_items[i] : null; }
            set { m_items[i] = value; }
        }

        /// <summary>
        /// Drops the top entry and returns the one now on top, or null when the stack is left
        /// empty.
        /// </summary>
        public object Pop()
        {
            if (--m_count > 0)
            {
                return m_items[m_count - 1];
            }
            return null;
        }

        public object Push()
        {
            if (m_count == m_size)
            {
                // Grows by m_growth slots at a time. With growth 10, the first Push allocates 10
                // slots, and the eleventh grows the array to 20, copying the old slots across.
                int size = m_size + m_growth;
                object[] items = new object[size];
                if (m_items != null)
                    Array.Copy(m_items, items, m_size);
                m_size = size;
                m_items = items;
            }
            return m_items[m_count++];
        }

        public void RemoveAt(int i)
        {
            m_items[i] = null;
            Array.Copy(m_items, i + 1, m_items, i, m_count - i - 1);
            m_count--;
        }
    }    
}
