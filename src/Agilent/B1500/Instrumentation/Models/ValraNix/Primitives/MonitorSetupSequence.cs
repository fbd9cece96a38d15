using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The monitor setups of the channel units, in channel order; a new entry for a unit is made by
    /// the provider set, which picks the provider of the unit's kind (a unit of no provider's
    /// kind raises ArgumentException).
    /// </summary>
    public class MonitorSetupSequence : SetupSequence
    {
        // --- CONSTRUCTORS ---
        public MonitorSetupSequence(ChannelUnitMonitorSetupProviderSet providers)
            : base(new NullSetupContext())
        {
            Throw.ForNull(providers);
            this.providers = providers;
        }

        /// <summary>
        /// A sequence holding the given setups, in order; a null array or entry throws.
        /// </summary>
        public MonitorSetupSequence(ChannelUnitMonitorSetup[] setups, ChannelUnitMonitorSetupProviderSet providers)
            : base(new NullSetupContext(), setups)
        {
            Throw.ForNull(providers);
            this.providers = providers;
        }

        /// <summary>
        /// Copy constructor: every entry is cloned; the provider set is shared.
        /// </summary>
        protected MonitorSetupSequence(MonitorSetupSequence x)
            : base(x)
        {
            providers = x.providers;
        }

        // --- PUBLISHED PROPERTIES ---
        public new ChannelUnitMonitorSetup this[int index]
        {
            get { return (ChannelUnitMonitorSetup) base[index]; }
        }

        // --- PUBLISHED METHODS ---
        public override object Clone()
        {
            return new MonitorSetupSequence(this);
        }

        // --- PROTECTED METHODS ---
        protected override object CreateEntry(ResourceDescriptor unit)
        {
            return providers.Create(Context, unit);
        }

        protected override IResourceDescriptor UnitOf(object entry)
        {
            return ((ChannelUnitMonitorSetup) entry).ResDscr;
        }

        // --- PRIVATE FIELDS ---
        private readonly ChannelUnitMonitorSetupProviderSet providers;
    }
}
