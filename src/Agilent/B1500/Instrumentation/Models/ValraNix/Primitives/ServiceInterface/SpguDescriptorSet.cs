using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// An ordered set of SPGU descriptors.
    /// </summary>
    public class SpguDescriptorSet : ResourceDescriptorSet
    {
        // --- CONSTRUCTORS ---

        /// <summary>
        /// A set of the given units, in order; a null array or unit throws.
        /// </summary>
        public SpguDescriptorSet(params SpguDescriptor[] units)
        {
            Throw.ForNullItem(units);
            foreach (SpguDescriptor unit in units)
                Add(unit);
        }

        // --- PUBLISHED PROPERTIES ---

        public new SpguDescriptor this[int index]
        {
            get { return (SpguDescriptor)base[index]; }
        }
    }
}
