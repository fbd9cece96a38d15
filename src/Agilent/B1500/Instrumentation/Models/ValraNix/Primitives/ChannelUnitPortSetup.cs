using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The port setup of one channel unit (an SMU or an SPGU), the entry type of a
    /// PortSetupSequence.
    /// </summary>
    public abstract class ChannelUnitPortSetup : Setup
    {
        // --- CONSTRUCTORS ---
        protected ChannelUnitPortSetup(ISetupContext context)
            : base(context)
        {
        }

        protected ChannelUnitPortSetup(ChannelUnitPortSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED PROPERTIES ---
        /// <summary>
        /// The unit of this setup; a subclass takes only its own kind of unit.
        /// </summary>
        public abstract ResourceDescriptor ResDscr { get; set; }
    }
}
