using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The bias setup of one channel unit (an SMU or an SPGU), the entry type of a
    /// BiasSetupSequence.
    /// </summary>
    public abstract class ChannelUnitBiasSetup : Setup
    {
        // --- CONSTRUCTORS ---
        protected ChannelUnitBiasSetup(ISetupContext context)
            : base(context)
        {
        }

        protected ChannelUnitBiasSetup(ChannelUnitBiasSetup x)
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
