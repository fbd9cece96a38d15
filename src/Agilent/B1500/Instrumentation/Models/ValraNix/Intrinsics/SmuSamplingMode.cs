using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics
{
    /// <summary>
    /// The time scale of sampling: linear, or logarithmic with 10, 25 or 50 samples a decade.
    /// </summary>
    public static class SmuSamplingMode
    {
        // --- PUBLISHED FIELDS ---

        public static readonly IDescriptor Linear = new Descriptor("LINEAR");
        public static readonly IDescriptor Log10 = new Descriptor("LOG10");
        public static readonly IDescriptor Log25 = new Descriptor("LOG25");
        public static readonly IDescriptor Log50 = new Descriptor("LOG50");

        public static readonly IDescriptorSet Set = new DescriptorSet(new IDescriptor[] { Linear, Log10, Log25, Log50 });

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
