using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The voltage measurement ranging of an SMU; ranges 0.5V..200V, 20V by default.
    /// </summary>
    public class SmuVMonitorSetup : SmuMonitorSetup, ISmuVMonitorSetup
    {
        // --- CONSTANTS ---

        /// <summary>
        /// The voltage ranges, from the lowest up.
        /// </summary>
        public static readonly IDescriptorSet Ranges = CreateSet("0.5V", "2V", "5V", "20V", "40V", "100V", "200V");

        // --- CONSTRUCTORS ---

        /// <summary>
        /// A monitor of a virtual SMU without context.
        /// </summary>
        public SmuVMonitorSetup()
            : this(new NullSetupContext(), SmuDescriptor.CreateVirtual())
        {
        }

        public SmuVMonitorSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr, "20V")
        {
        }

        protected SmuVMonitorSetup(SmuVMonitorSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED PROPERTIES ---

        public override IDescriptorSet RangeBoundaries
        {
            get { return Ranges; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuVMonitorSetup(this);
        }

        // --- PROTECTED PROPERTIES ---

        protected override bool OfCurrent
        {
            get { return false; }
        }
    }
}
