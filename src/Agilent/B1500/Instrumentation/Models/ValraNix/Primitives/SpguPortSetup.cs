using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The port of one SPGU channel: the SPGU it uses.
    /// </summary>
    public class SpguPortSetup : ChannelUnitPortSetup
    {
        // --- FIELDS ---

        private SpguDescriptor spguDscr;

        // --- CONSTRUCTORS ---

        public SpguPortSetup(ISetupContext context, SpguDescriptor spguDscr)
            : base(context)
        {
            Throw.ForNull(spguDscr);
            this.spguDscr = spguDscr;
        }

        protected SpguPortSetup(SpguPortSetup x)
            : base(x)
        {
            spguDscr = x.spguDscr.Clone();
        }

        // --- PUBLISHED PROPERTIES ---

        public virtual SpguDescriptor SpguDscr
        {
            get { return spguDscr; }
            set { Throw.ForNull(value); spguDscr = value; }
        }

        /// <summary>
        /// The SPGU as a unit; another kind of unit raises ArgumentException.
        /// </summary>
        public override ResourceDescriptor ResDscr
        {
            get { return SpguDscr; }
            set { SpguDscr = AsUnit<SpguDescriptor>(value); }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguPortSetup(this);
        }
    }
}
