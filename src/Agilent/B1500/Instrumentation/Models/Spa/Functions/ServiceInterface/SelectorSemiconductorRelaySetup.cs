using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

namespace Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface
{
    /// <summary>
    /// The semiconductor relays of the SMU/PGU selector: the state of channel 1 and channel 3
    /// (both OPEN by default). A disabled setup (the default: no selector in use) is ignored.
    /// </summary>
    public class SelectorSemiconductorRelaySetup : Setup
    {
        // --- FIELDS ---

        private bool enabled;
        private IDescriptor channel1;
        private IDescriptor channel3;

        // --- CONSTRUCTORS ---

        public SelectorSemiconductorRelaySetup(ISetupContext context)
            : base(context)
        {
            enabled = false;
            channel1 = SemiconductorRelayState.Open;
            channel3 = SemiconductorRelayState.Open;
        }

        protected SelectorSemiconductorRelaySetup(SelectorSemiconductorRelaySetup x)
            : base(x)
        {
            enabled = x.enabled;
            channel1 = x.channel1;
            channel3 = x.channel3;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// Whether the selector relays are set by the measurement.
        /// </summary>
        public virtual bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// One of SemiconductorRelayState.Set; another descriptor raises ArgumentException.
        /// </summary>
        public virtual IDescriptor Channel1
        {
            get { return channel1; }
            set { channel1 = OneOf(SemiconductorRelayState.Set, value); }
        }

        /// <summary>
        /// One of SemiconductorRelayState.Set; another descriptor raises ArgumentException.
        /// </summary>
        public virtual IDescriptor Channel3
        {
            get { return channel3; }
            set { channel3 = OneOf(SemiconductorRelayState.Set, value); }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SelectorSemiconductorRelaySetup(this);
        }
    }
}
