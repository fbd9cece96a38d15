using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The primary current sweep of an SMU; by default 0 A to 1 mA in 10 uA steps, 2 V compliance.
    /// </summary>
    public class SmuPrimaryISweepSetup : SmuPrimarySweepSetup
    {
        // --- CONSTRUCTORS ---

        public SmuPrimaryISweepSetup(ISetupContext context, SmuDescriptor smuDscr, SmuSynchronousISweepSetup synchronous)
            : base(context, smuDscr, synchronous, 1e-3, 1e-5)
        {
        }

        protected SmuPrimaryISweepSetup(SmuPrimaryISweepSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuPrimaryISweepSetup(this);
        }

        /// <summary>
        /// Makes the bias follow the start and compliance of this sweep.
        /// </summary>
        public void Associate(SmuIBiasSetup bias)
        {
            AssociateBias(bias);
        }

        /// <summary>
        /// Makes this sweep output pulses with the timing of the given pulse.
        /// </summary>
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
