using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The secondary current sweep of an SMU; by default from 0 A, one step of 100 uA.
    /// </summary>
    public class SmuSecondaryISweepSetup : SmuSecondarySweepSetup
    {
        // --- CONSTRUCTORS ---

        /// <summary>
        /// A sweep of a virtual SMU without context.
        /// </summary>
        public SmuSecondaryISweepSetup()
            : this(new NullSetupContext(), SmuDescriptor.CreateVirtual())
        {
        }

        public SmuSecondaryISweepSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr, 1e-4)
        {
        }

        protected SmuSecondaryISweepSetup(SmuSecondaryISweepSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuSecondaryISweepSetup(this);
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
