using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// A current pulse of an SMU; the pulse base lies within +-1 A.
    /// </summary>
    public class SmuIPulseSetup : SmuPulseSetup, ISmuPulseSetup
    {
        // --- CONSTRUCTORS ---

        /// <summary>
        /// A pulse of a virtual SMU without context.
        /// </summary>
        public SmuIPulseSetup()
            : this(new NullSetupContext(), SmuDescriptor.CreateVirtual())
        {
        }

        public SmuIPulseSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr)
        {
        }

        protected SmuIPulseSetup(SmuIPulseSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuIPulseSetup(this);
        }

        // --- PROTECTED PROPERTIES ---

        protected override bool OfCurrent
        {
            get { return true; }
        }
    }
}
