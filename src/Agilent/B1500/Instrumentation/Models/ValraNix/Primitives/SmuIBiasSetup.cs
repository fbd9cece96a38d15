using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// A constant current output: 0 A source and base, 2 V compliance by default; currents
    /// within +-1 A, compliance within +-200 V.
    /// </summary>
    public class SmuIBiasSetup : SmuBiasSetup, ISmuBiasSetup
    {
        // --- CONSTANTS ---

        public const double DefaultCompliance = 2.0;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// A bias of a virtual SMU without context.
        /// </summary>
        public SmuIBiasSetup()
            : this(new NullSetupContext(), SmuDescriptor.CreateVirtual())
        {
        }

        public SmuIBiasSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr, DefaultCompliance)
        {
        }

        protected SmuIBiasSetup(SmuIBiasSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The current pulse whose timing a pulsed bias uses; null if none.
        /// </summary>
        public SmuIPulseSetup Pulse
        {
            get { return (SmuIPulseSetup)AssociatedPulse; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuIBiasSetup(this);
        }

        public void Associate(SmuIPulseSetup pulse)
        {
            AssociatePulse(pulse);
        }

        // --- PROTECTED PROPERTIES ---

        protected override bool OfCurrent
        {
            get { return true; }
        }
    }
}
