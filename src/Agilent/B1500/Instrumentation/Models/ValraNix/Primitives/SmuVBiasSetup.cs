using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// A constant voltage output: 0 V source and base, 100 mA compliance by default; voltages
    /// within +-200 V, compliance within +-1 A.
    /// </summary>
    public class SmuVBiasSetup : SmuBiasSetup, ISmuVBiasSetup
    {
        // --- CONSTANTS ---

        public const double DefaultCompliance = 0.1;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// A bias of a virtual SMU without context.
        /// </summary>
        public SmuVBiasSetup()
            : this(new NullSetupContext(), SmuDescriptor.CreateVirtual())
        {
        }

        public SmuVBiasSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr, DefaultCompliance)
        {
        }

        protected SmuVBiasSetup(SmuVBiasSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The voltage pulse whose timing a pulsed bias uses; null if none.
        /// </summary>
        public SmuVPulseSetup Pulse
        {
            get { return (SmuVPulseSetup)AssociatedPulse; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuVBiasSetup(this);
        }

        public void Associate(SmuVPulseSetup pulse)
        {
            AssociatePulse(pulse);
        }

        // --- PROTECTED PROPERTIES ---

        protected override bool OfCurrent
        {
            get { return false; }
        }
    }
}
