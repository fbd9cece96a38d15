using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The monitor setup of one channel unit (an SMU or an SPGU), the entry type of a
    /// MonitorSetupSequence.
    /// </summary>
    public abstract class ChannelUnitMonitorSetup : Setup
    {
        // --- CONSTRUCTORS ---
        protected ChannelUnitMonitorSetup(ISetupContext context)
            : base(context)
        {
        }

        protected ChannelUnitMonitorSetup(ChannelUnitMonitorSetup x)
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
