using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The pulse output of one SPGU channel: its pulse type (2-level by default) and its primary
    /// pulse source.
    /// </summary>
    public class SpguPulseSetup : Setup
    {
        // --- NESTED TYPES ---

        /// <summary>
        /// The pulse types, named 2LEVEL and 3LEVEL.
        /// </summary>
        public static class SpguPulseType
        {
            public static readonly IDescriptor TwoLevel = new Descriptor("2LEVEL");
            public static readonly IDescriptor ThreeLevel = new Descriptor("3LEVEL");

            public static readonly IDescriptorSet Set = new DescriptorSet(new IDescriptor[] { TwoLevel, ThreeLevel });

            /// <summary>
            /// The pulse type whose name is the given text, or null.
            /// </summary>
            public static IDescriptor FindInSet(string value)
            {
                return DescriptorFinder.Find(value, Set);
            }
        }

        // --- FIELDS ---

        private SpguDescriptor spguDscr;
        private IDescriptor pulseType;
        private SpguPulseSourceSetup primary;

        // --- CONSTRUCTORS ---

        public SpguPulseSetup(ISetupContext context, SpguDescriptor spguDscr)
            : this(context, spguDscr, new SpguPulseSourceSetup(context, spguDscr))
        {
        }

        /// <summary>
        /// Takes the primary source to hold; the source is bound to the given SPGU.
        /// </summary>
        public SpguPulseSetup(ISetupContext context, SpguDescriptor spguDscr, SpguPulseSourceSetup primary)
            : base(context)
        {
            Throw.ForNullArgs(spguDscr, primary);
            this.spguDscr = spguDscr;
            this.primary = primary;
            primary.SpguDscr = spguDscr;
            pulseType = SpguPulseType.TwoLevel;
        }

        protected SpguPulseSetup(SpguPulseSetup x)
            : base(x)
        {
            spguDscr = x.spguDscr;
            pulseType = x.pulseType;
            primary = (SpguPulseSourceSetup)x.primary.Clone();
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The SPGU of this channel; setting it also rebinds the primary source.
        /// </summary>
        public virtual SpguDescriptor SpguDscr
        {
            get { return spguDscr; }
            set
            {
                Throw.ForNull(value);
                spguDscr = value;
                primary.SpguDscr = value;
            }
        }

        /// <summary>
        /// The voltage name of the SPGU.
        /// </summary>
        public string VName
        {
            get { return spguDscr.VName; }
        }

        /// <summary>
        /// One of SpguPulseType.Set; another descriptor raises ArgumentException.
        /// </summary>
        public virtual IDescriptor PulseType
        {
            get { return pulseType; }
            set { pulseType = OneOf(SpguPulseType.Set, value); }
        }

        public SpguPulseSourceSetup Primary
        {
            get { return primary; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguPulseSetup(this);
        }
    }
}
