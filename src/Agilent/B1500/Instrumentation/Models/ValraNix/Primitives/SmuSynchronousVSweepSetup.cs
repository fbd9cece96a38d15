using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// A voltage sweep of an SMU that follows the primary sweep.
    /// </summary>
    public class SmuSynchronousVSweepSetup : SmuSynchronousSweepSetup, Spa.Primitives.ServiceInterface.ISmuSynchronousVSweepSetup
    {
        // --- CONSTRUCTORS ---

        /// <summary>
        /// A sweep of a virtual SMU without context.
        /// </summary>
        public SmuSynchronousVSweepSetup()
            : this(new NullSetupContext(), SmuDescriptor.CreateVirtual())
        {
        }

        public SmuSynchronousVSweepSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr)
        {
        }

        protected SmuSynchronousVSweepSetup(SmuSynchronousVSweepSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuSynchronousVSweepSetup(this);
        }

        /// <summary>
        /// Makes the bias follow the first value and compliance of this sweep.
        /// </summary>
        public void Associate(SmuVBiasSetup bias)
        {
            AssociateBias(bias);
        }

        // --- PROTECTED PROPERTIES ---

        protected override bool OfCurrent
        {
            get { return false; }
        }
    }
}
