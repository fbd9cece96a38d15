using System.Collections;
using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface
{
    /// <summary>
    /// An ordered set of resource (unit) descriptors.
    /// </summary>
    public class ResourceDescriptorSet : DescriptorSet, IResourceDescriptorSet, IEnumerable
    {
        // --- PRIVATE FIELDS ---

        private readonly ArrayList items = new ArrayList();

        // --- PUBLISHED PROPERTIES ---

        public int Count
        {
            get { return items.Count; }
        }

        public IDescriptor this[int index]
        {
            get { return (IDescriptor)items[index]; }
        }

        // --- PUBLISHED METHODS ---

        public void Add(IDescriptor item)
        {
            items.Add(item);
        }

        public int IndexOf(IDescriptor item)
        {
            return items.IndexOf(item);
        }

        public bool Contains(IDescriptor item)
        {
            return items.Contains(item);
        }

        /// <summary>
        /// Removes the first descriptor equal to the given one; one not in the set is ignored.
        /// </summary>
        public void Remove(IDescriptor item)
        {
            items.Remove(item);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
