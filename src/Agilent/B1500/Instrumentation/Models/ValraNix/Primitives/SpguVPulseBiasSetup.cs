using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The voltage pulse bias of one SPGU channel: the SPGU outputs its pulses, and is neither
    /// sampled nor output simultaneously by default. Its SPGU is set by the SpguVBiasSetup that
    /// holds it (a virtual SPGU until then).
    /// </summary>
    public class SpguVPulseBiasSetup : Setup
    {
        // --- FIELDS ---

        private SpguDescriptor spguDscr;
        private bool sampling;
        private bool simultaneous;

        // --- CONSTRUCTORS ---

        public SpguVPulseBiasSetup()
            : base(new NullSetupContext())
        {
            spguDscr = SpguDescriptor.CreateVirtual();
            sampling = false;
            simultaneous = false;
        }

        protected SpguVPulseBiasSetup(SpguVPulseBiasSetup x)
            : base(x)
        {
            spguDscr = x.spguDscr;
            sampling = x.sampling;
            simultaneous = x.simultaneous;
        }

        // --- PUBLISHED PROPERTIES ---

        public SpguDescriptor SpguDscr
        {
            get { return spguDscr; }
            set { Throw.ForNull(value); spguDscr = value; }
        }

        /// <summary>
        /// Whether the output is sampled as measured data.
        /// </summary>
        public bool Sampling
        {
            get { return sampling; }
            set { sampling = value; }
        }

        /// <summary>
        /// Whether the output starts together with the other simultaneous outputs.
        /// </summary>
        public bool Simultaneous
        {
            get { return simultaneous; }
            set { simultaneous = value; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguVPulseBiasSetup(this);
        }
    }
}
