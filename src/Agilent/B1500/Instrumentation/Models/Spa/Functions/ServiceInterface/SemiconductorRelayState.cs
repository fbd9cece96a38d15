using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface
{
    /// <summary>
    /// The state of a semiconductor relay channel of the SMU/PGU selector: open or closed.
    /// </summary>
    public static class SemiconductorRelayState
    {
        // --- PUBLISHED FIELDS ---

        public static readonly IDescriptor Open = new Descriptor("OPEN");
        public static readonly IDescriptor Close = new Descriptor("CLOSE");

        public static readonly IDescriptorSet Set = new DescriptorSet(new IDescriptor[] { Open, Close });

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
