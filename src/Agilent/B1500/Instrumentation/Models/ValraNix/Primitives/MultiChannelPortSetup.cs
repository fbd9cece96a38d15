using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The port setups of all channel units, in channel order.
    /// </summary>
    public class MultiChannelPortSetup : Setup
    {
        // --- CONSTRUCTORS ---
        public MultiChannelPortSetup(ISetupContext context, PortSetupSequence sequence)
            : base(context)
        {
            Throw.ForNull(sequence);
            this.sequence = sequence;
        }

        /// <summary>
        /// Copy constructor: the sequence is cloned with its setups.
        /// </summary>
        protected MultiChannelPortSetup(MultiChannelPortSetup x)
            : base(x)
        {
            sequence = (PortSetupSequence) x.sequence.Clone();
        }

        // --- PUBLISHED PROPERTIES ---
        public PortSetupSequence Sequence
        {
            get { return sequence; }
        }

        // --- PUBLISHED METHODS ---
        public override object Clone()
        {
            return new MultiChannelPortSetup(this);
        }

        // --- PRIVATE FIELDS ---
        private readonly PortSetupSequence sequence;
    }
}
