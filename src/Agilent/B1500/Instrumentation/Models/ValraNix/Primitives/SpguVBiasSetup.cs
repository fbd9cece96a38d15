using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The voltage bias of one SPGU channel. Its only bias is the pulse bias, so Bias is always
    /// PulseBias.
    /// </summary>
    public class SpguVBiasSetup : ChannelUnitBiasSetup
    {
        // --- FIELDS ---

        private SpguDescriptor spguDscr;
        private SpguVPulseBiasSetup pulseBias;
        private bool dependent;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// Takes the pulse bias to hold and binds it to the given SPGU.
        /// </summary>
        public SpguVBiasSetup(ISetupContext context, SpguDescriptor spguDscr, SpguVPulseBiasSetup pulseBias)
            : base(context)
        {
            Throw.ForNullArgs(spguDscr, pulseBias);
            this.pulseBias = pulseBias;
            SpguDscr = spguDscr;
            dependent = false;
        }

        protected SpguVBiasSetup(SpguVBiasSetup x)
            : base(x)
        {
            spguDscr = x.spguDscr;
            pulseBias = (SpguVPulseBiasSetup)x.pulseBias.Clone();
            dependent = x.dependent;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The SPGU of this channel; setting it also rebinds the pulse bias.
        /// </summary>
        public SpguDescriptor SpguDscr
        {
            get { return spguDscr; }
            set
            {
                Throw.ForNull(value);
                spguDscr = value;
                pulseBias.SpguDscr = value;
            }
        }

        /// <summary>
        /// The SPGU as a unit; another kind of unit raises ArgumentException.
        /// </summary>
        public override ResourceDescriptor ResDscr
        {
            get { return SpguDscr; }
            set { SpguDscr = AsUnit<SpguDescriptor>(value); }
        }

        /// <summary>
        /// The bias in use: the pulse bias.
        /// </summary>
        public SpguVPulseBiasSetup Bias
        {
            get { return pulseBias; }
        }

        public SpguVPulseBiasSetup PulseBias
        {
            get { return pulseBias; }
        }

        /// <summary>
        /// Whether the output follows another channel rather than its own setting.
        /// </summary>
        public bool Dependent
        {
            get { return dependent; }
            set { dependent = value; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguVBiasSetup(this);
        }
    }
}
