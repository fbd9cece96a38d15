using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics
{
    /// <summary>
    /// The loci of a sweep: single (start to stop) or double (start to stop and back).
    /// </summary>
    public static class SweepMode
    {
        // --- PUBLISHED FIELDS ---

        public static readonly IDescriptor Single = new Descriptor("SINGLE");
        public static readonly IDescriptor Double = new Descriptor("DOUBLE");

        public static readonly IDescriptorSet Loci = new DescriptorSet(new IDescriptor[] { Single, Double });

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The member of Loci named by the text (exact match), or null.
        /// </summary>
        public static IDescriptor FindInLoci(string text)
        {
            return DescriptorFinder.Find(text, Loci);
        }
    }
}
