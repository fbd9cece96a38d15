using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Creates the monitor setups of one kind of channel unit.
    /// </summary>
    public abstract class ChannelUnitMonitorSetupProvider
    {
        // --- PUBLISHED METHODS ---
        /// <summary>
        /// True when this provider creates the setups of the given unit.
        /// </summary>
        public abstract bool CanCreate(ResourceDescriptor resDscr);

        /// <summary>
        /// Creates the setup of the given unit; a unit that CanCreate refuses raises
        /// ArgumentException.
        /// </summary>
        public abstract ChannelUnitMonitorSetup CreateSetup(ISetupContext context, ResourceDescriptor resDscr);
    }
}
