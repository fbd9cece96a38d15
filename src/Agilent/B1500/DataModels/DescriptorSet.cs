/*
 * Keeps descriptors in a list in the order they were added, and Add does not reject duplicates.
 * IndexOf, Contains and Remove all scan that list linearly and ask each stored descriptor's
 * Equals, so with Descriptor items a match depends on the name alone, whatever the descriptor
 * type.
 */
using System.Collections;
using System.Collections.Generic;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// An ordered list of descriptors; lookups use the descriptors' Equals.
    /// </summary>
    public class DescriptorSet : IDescriptorSet
    {
        private readonly List<IDescriptor> items = new List<IDescriptor>();

        // --- CONSTRUCTORS ---

        public DescriptorSet()
        {
        }

        /// <summary>
        /// Each descriptor goes through Add and so gets the same Throw.ForNull check; the
        /// SemiconductorRelayState and SmuRanging option sets are built this way.
        /// </summary>
        public DescriptorSet(IEnumerable<IDescriptor> descriptors)
        {
            Throw.ForNull(descriptors);
            foreach (IDescriptor descriptor in descriptors)
            {
                Add(descriptor);
            }
        }

        // --- PUBLISHED PROPERTIES ---

        public int Count
        {
            get { return items.Count; }
        }

        public IDescriptor this[int index]
        {
            get { return items[index]; }
        }

        // --- PUBLISHED METHODS ---

        public void Add(IDescriptor descriptor)
        {
            Throw.ForNull(descriptor);
            items.Add(descriptor);
        }

        /// <summary>
        /// Removes the first descriptor equal to the given one; false when there is none.
        /// </summary>
        public bool Remove(IDescriptor descriptor)
        {
            // Only the first equal entry is removed, so a descriptor added twice stays in the set
            // once.
            int index = IndexOf(descriptor);
            if (index < 0)
            {
                return false;
            }
            items.RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public int IndexOf(IDescriptor descriptor)
        {
            for (int i = 0; i < items.Count; ++i)
            {
                // The stored item's Equals decides the match; for example, with items OPEN and
                // CLOSE, IndexOf(new Descriptor("CLOSE")) returns 1.
                if (items[i].Equals(descriptor))
                {
                    return i;
                }
            }
            return -1;
        }

        public bool Contains(IDescriptor descriptor)
        {
            return IndexOf(descriptor) >= 0;
        }

        public IEnumerator<IDescriptor> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
