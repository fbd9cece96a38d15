using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The bias setups of all channel units, in channel order.
    /// </summary>
    public class MultiChannelBiasSetup : Setup
    {
        // --- CONSTRUCTORS ---
        public MultiChannelBiasSetup(ISetupContext context, BiasSetupSequence sequence)
            : base(context)
        {
            Throw.ForNull(sequence);
            this.sequence = sequence;
        }

        /// <summary>
        /// Copy constructor: the sequence is cloned with its setups.
        /// </summary>
        protected MultiChannelBiasSetup(MultiChannelBiasSetup x)
            : base(x)
        {
            sequence = (BiasSetupSequence) x.sequence.Clone();
        }

        // --- PUBLISHED PROPERTIES ---
        public BiasSetupSequence Sequence
        {
            get { return sequence; }
        }

        // --- PUBLISHED METHODS ---
        public override object Clone()
        {
            return new MultiChannelBiasSetup(this);
        }

        // --- PRIVATE FIELDS ---
        private readonly BiasSetupSequence sequence;
    }
}
