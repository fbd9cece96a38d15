using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The port of one SMU: the unit, its series resistor (none at first) and its output filter
    /// (off at first). Null values are refused.
    /// </summary>
    public class SmuPortSetup : ChannelUnitPortSetup
    {
        // --- CONSTRUCTORS ---
        public SmuPortSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context)
        {
            Throw.ForNull(smuDscr);
            this.smuDscr = smuDscr;
            seriesResistor = Resistor.None;
            filter = Switch.Off;
        }

        protected SmuPortSetup(SmuPortSetup x)
            : base(x)
        {
            smuDscr = x.smuDscr.Clone();
            seriesResistor = x.seriesResistor;
            filter = x.filter;
        }

        // --- PUBLISHED PROPERTIES ---
        public virtual SmuDescriptor SmuDscr
        {
            get { return smuDscr; }
            set
            {
                Throw.ForNull(value);
                smuDscr = value;
            }
        }

        /// <summary>
        /// The SMU as a resource; only an SmuDescriptor is taken (ArgumentException otherwise).
        /// </summary>
        public override ResourceDescriptor ResDscr
        {
            get { return SmuDscr; }
            set { SmuDscr = Setup.AsUnit<SmuDescriptor>(value); }
        }

        /// <summary>
        /// The series resistor, one of Resistor.Set.
        /// </summary>
        public IDescriptor SeriesResistor
        {
            get { return seriesResistor; }
            set
            {
                Throw.ForNull(value);
                seriesResistor = value;
            }
        }

        /// <summary>
        /// The output filter, a Switch.
        /// </summary>
        public IDescriptor Filter
        {
            get { return filter; }
            set
            {
                Throw.ForNull(value);
                filter = value;
            }
        }

        // --- PUBLISHED METHODS ---
        public override object Clone()
        {
            return new SmuPortSetup(this);
        }

        // --- PRIVATE FIELDS ---
        private SmuDescriptor smuDscr;
        private IDescriptor seriesResistor;
        private IDescriptor filter;
    }
}
