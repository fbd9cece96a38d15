using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The output impedance of one SPGU channel: 50 ohm (the default) or open, i.e. a high
    /// impedance load.
    /// </summary>
    public class SpguOutputImpedanceSetup : Setup
    {
        // --- NESTED TYPES ---

        /// <summary>
        /// The impedance modes, named 50OHM and OPEN.
        /// </summary>
        public static class OutputImpedanceMode
        {
            public static readonly IDescriptor Low = new Descriptor("50OHM");
            public static readonly IDescriptor Open = new Descriptor("OPEN");

            public static readonly IDescriptorSet Set = new DescriptorSet(new IDescriptor[] { Low, Open });

            /// <summary>
            /// The mode whose name is the given text, or null.
            /// </summary>
            public static IDescriptor FindInSet(string value)
            {
                return DescriptorFinder.Find(value, Set);
            }
        }

        // --- FIELDS ---

        private SpguDescriptor spguDscr;
        private IDescriptor impedance;

        // --- CONSTRUCTORS ---

        public SpguOutputImpedanceSetup(ISetupContext context, SpguDescriptor spguDscr)
            : base(context)
        {
            Throw.ForNull(spguDscr);
            this.spguDscr = spguDscr;
            impedance = OutputImpedanceMode.Low;
        }

        protected SpguOutputImpedanceSetup(SpguOutputImpedanceSetup x)
            : base(x)
        {
            spguDscr = x.spguDscr;
            impedance = x.impedance;
        }

        // --- PUBLISHED PROPERTIES ---

        public virtual SpguDescriptor SpguDscr
        {
            get { return spguDscr; }
            set { Throw.ForNull(value); spguDscr = value; }
        }

        /// <summary>
        /// One of OutputImpedanceMode.Set; another descriptor raises ArgumentException.
        /// </summary>
        public virtual IDescriptor Impedance
        {
            get { return impedance; }
            set { impedance = OneOf(OutputImpedanceMode.Set, value); }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguOutputImpedanceSetup(this);
        }
    }
}
