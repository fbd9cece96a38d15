using System.Collections.Generic;

namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// An ordered set of descriptors, such as the options of a setting.
    /// </summary>
    public interface IDescriptorSet : IEnumerable<IDescriptor>
    {
        // --- PUBLISHED PROPERTIES ---

        int Count { get; }

        IDescriptor this[int index] { get; }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The position of the descriptor equal to the given one, or -1.
        /// </summary>
        int IndexOf(IDescriptor descriptor);

        bool Contains(IDescriptor descriptor);
    }
}
