using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// A current sweep of an SMU that follows the primary sweep.
    /// </summary>
    public class SmuSynchronousISweepSetup : SmuSynchronousSweepSetup, Spa.Primitives.ServiceInterface.ISmuSynchronousSweepSetup
    {
        // --- CONSTRUCTORS ---

        /// <summary>
        /// A sweep of a virtual SMU without context.
        /// </summary>
        public SmuSynchronousISweepSetup()
            : this(new NullSetupContext(), SmuDescriptor.CreateVirtual())
        {
        }

        public SmuSynchronousISweepSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr)
        {
        }

        protected SmuSynchronousISweepSetup(SmuSynchronousISweepSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuSynchronousISweepSetup(this);
        }

        /// <summary>
        /// Makes the bias follow the first value and compliance of this sweep.
        /// </summary>
        public void Associate(SmuIBiasSetup bias)
        {
            AssociateBias(bias);
        }

        // --- PROTECTED PROPERTIES ---

        protected override bool OfCurrent
        {
            get { return true; }
        }
    }
}
