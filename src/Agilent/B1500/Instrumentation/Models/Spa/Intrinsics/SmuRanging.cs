using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.Spa.Intrinsics
{
    /// <summary>
    /// The options of SMU measurement ranging: the ranging mode and the current range rating.
    /// </summary>
    public static class SmuRanging
    {
        // --- NESTED TYPES ---

        /// <summary>
        /// Ranging modes: auto (any range), limited (auto, not below the boundary) and fixed
        /// (the boundary range only).
        /// </summary>
        public static class Mode
        {
            public static readonly IDescriptor Auto = new Descriptor("AUTO");
            public static readonly IDescriptor Limited = new Descriptor("LIMITED");
            public static readonly IDescriptor Fixed = new Descriptor("FIXED");

            public static readonly IDescriptorSet Set = new DescriptorSet(new IDescriptor[] { Auto, Limited, Fixed });

            /// <summary>
            /// The member of Set named by the text (exact match), or null.
            /// </summary>
            public static IDescriptor FindInSet(string text)
            {
                return DescriptorFinder.Find(text, Set);
            }
        }

        /// <summary>
        /// Current range ratings: net (the range changes as the current requires), or a range
        /// change up or down at the rating coefficient (in percent of the range).
        /// </summary>
        public static class IRating
        {
            public static readonly IDescriptor Net = new Descriptor("NET");
            public static readonly IDescriptor Up = new Descriptor("UP");
            public static readonly IDescriptor Down = new Descriptor("DOWN");

            public static readonly IDescriptorSet Set = new DescriptorSet(new IDescriptor[] { Net, Up, Down });

            /// <summary>
            /// The member of Set named by the text (exact match), or null.
            /// </summary>
            public static IDescriptor FindInSet(string text)
            {
                return DescriptorFinder.Find(text, Set);
            }
        }
    }
}
