using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// A voltage pulse of an SMU; the pulse base lies within +-200 V.
    /// </summary>
    public class SmuVPulseSetup : SmuPulseSetup, ISmuVPulseSetup
    {
        // --- CONSTRUCTORS ---

        /// <summary>
        /// A pulse of a virtual SMU without context.
        /// </summary>
        public SmuVPulseSetup()
            : this(new NullSetupContext(), SmuDescriptor.CreateVirtual())
        {
        }

        public SmuVPulseSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr)
        {
        }

        protected SmuVPulseSetup(SmuVPulseSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuVPulseSetup(this);
        }

        // --- PROTECTED PROPERTIES ---

        protected override bool OfCurrent
        {
            get { return false; }
        }
    }
}
