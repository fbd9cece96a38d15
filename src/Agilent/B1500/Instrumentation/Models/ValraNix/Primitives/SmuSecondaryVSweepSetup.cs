using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The secondary voltage sweep of an SMU; by default from 0 V, one step of 100 mV.
    /// </summary>
    public class SmuSecondaryVSweepSetup : SmuSecondarySweepSetup
    {
        // --- CONSTRUCTORS ---

        /// <summary>
        /// A sweep of a virtual SMU without context.
        /// </summary>
        public SmuSecondaryVSweepSetup()
            : this(new NullSetupContext(), SmuDescriptor.CreateVirtual())
        {
        }

        public SmuSecondaryVSweepSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr, 0.1)
        {
        }

        protected SmuSecondaryVSweepSetup(SmuSecondaryVSweepSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuSecondaryVSweepSetup(this);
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
