using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The primary voltage sweep of an SMU; by default 0 V to 1 V in 10 mV steps, 100 mA compliance.
    /// </summary>
    public class SmuPrimaryVSweepSetup : SmuPrimarySweepSetup
    {
        // --- CONSTRUCTORS ---

        public SmuPrimaryVSweepSetup(ISetupContext context, SmuDescriptor smuDscr, SmuSynchronousVSweepSetup synchronous)
            : base(context, smuDscr, synchronous, 1.0, 0.01)
        {
        }

        protected SmuPrimaryVSweepSetup(SmuPrimaryVSweepSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuPrimaryVSweepSetup(this);
        }

        /// <summary>
        /// Makes the bias follow the start and compliance of this sweep.
        /// </summary>
        public void Associate(SmuVBiasSetup bias)
        {
            AssociateBias(bias);
        }

        /// <summary>
        /// Makes this sweep output pulses with the timing of the given pulse.
        /// </summary>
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
