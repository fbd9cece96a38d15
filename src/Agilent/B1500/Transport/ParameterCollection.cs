using System.Collections.Generic;

namespace Agilent.B1500.Transport
{
    /// <summary>
    /// The parameters of a pack in the order they were added, found by key and index or by
    /// position.
    /// </summary>
    public class ParameterCollection
    {
        private readonly List<Parameter> items = new List<Parameter>();

        // --- PUBLISHED PROPERTIES ---

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// The parameter at the position in the pack (see IndicesOf).
        /// </summary>
        public Parameter this[int position]
        {
            get { return items[position]; }
        }

        /// <summary>
        /// The first parameter with the key, whatever its index, or null.
        /// </summary>
        public Parameter this[string key]
        {
            get
            {
                foreach (Parameter p in items)
                {
                    if (p.Key == key)
                    {
                        return p;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The parameter with the key and index, or null.
        /// </summary>
        public Parameter this[string key, int index]
        {
            get
            {
                foreach (Parameter p in items)
                {
                    if (p.Key == key && p.Index == index)
                    {
                        return p;
                    }
                }
                return null;
            }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The positions of every parameter with the key, in pack order; empty when none.
        /// </summary>
        public int[] IndicesOf(string key)
        {
            List<int> positions = new List<int>();
            for (int i = 0; i < items.Count; ++i)
            {
                if (items[i].Key == key)
                {
                    positions.Add(i);
                }
            }
            return positions.ToArray();
        }

        // --- INTERNAL METHODS ---

        internal void Add(Parameter parameter)
        {
            items.Add(parameter);
        }

        /// <summary>
        /// The strings with the key at index 0, 1 and on, up to the first index missing; a number
        /// reads as the empty string.
        /// </summary>
        internal List<string> TextsOf(string key)
        {
            List<string> texts = new List<string>();
            for (Parameter p = this[key, 0]; p != null; p = this[key, texts.Count])
            {
                texts.Add(p.Text ?? string.Empty);
            }
            return texts;
        }
    }
}
