using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics
{
    /// <summary>
    /// How the sampling sources start their output: all at once or one after another.
    /// </summary>
    public static class SamplingStepMode
    {
        // --- PUBLISHED FIELDS ---

        public static readonly IDescriptor Simultaneous = new Descriptor("SIMULTANEOUS");
        public static readonly IDescriptor Sequential = new Descriptor("SEQUENTIAL");

        public static readonly IDescriptorSet Set = new DescriptorSet(new IDescriptor[] { Simultaneous, Sequential });

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The member of Set named by the text (exact match), or null.
        /// </summary>
        public static IDescriptor FindInSet(string text)
        {
            return DescriptorFinder.Find(text, Set);
        }
    }
}
