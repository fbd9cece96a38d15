using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// An ordered set of SMU descriptors.
    /// </summary>
    public class SmuDescriptorSet : ResourceDescriptorSet
    {
        // --- CONSTRUCTORS ---

        /// <summary>
        /// A set of the given units, in order; a null array or unit throws.
        /// </summary>
        public SmuDescriptorSet(params SmuDescriptor[] units)
        {
            Throw.ForNullItem(units);
            foreach (SmuDescriptor unit in units)
                Add(unit);
        }

        // --- PUBLISHED PROPERTIES ---

        public new SmuDescriptor this[int index]
        {
            get { return (SmuDescriptor)base[index]; }
        }
    }
}
