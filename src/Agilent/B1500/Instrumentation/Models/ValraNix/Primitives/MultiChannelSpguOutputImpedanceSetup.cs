/*
 * Holds the output impedance setups of the SPGU channels in one sequence, either given or created
 * empty. MultiChannelSpguSetup.Align fills that sequence in place so it holds one setup per SPGU
 * bias setup.
 */
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The output impedance of all SPGU channels, one setup per channel.
    /// </summary>
    public class MultiChannelSpguOutputImpedanceSetup : Setup
    {
        // --- FIELDS ---

        private SpguOutputImpedanceSetupSequence sequence;

        // --- CONSTRUCTORS ---

        public MultiChannelSpguOutputImpedanceSetup(ISetupContext context)
            : this(context, new SpguOutputImpedanceSetupSequence())
        {
        }

        public MultiChannelSpguOutputImpedanceSetup(ISetupContext context, SpguOutputImpedanceSetupSequence sequence)
            : base(context)
        {
            // A null sequence throws before it is stored.
            Throw.ForNull(sequence);
            this.sequence = sequence;
        }

        protected MultiChannelSpguOutputImpedanceSetup(MultiChannelSpguOutputImpedanceSetup x)
            : base(x)
        {
            // The copy gets its own clone of the sequence instead of sharing the original's.
            sequence = (SpguOutputImpedanceSetupSequence)x.sequence.Clone();
        }

        // --- PUBLISHED PROPERTIES ---

        public SpguOutputImpedanceSetupSequence Sequence
        {
            // Returns the held sequence itself, not a copy, so changes made through it reach this
            // setup.
            get { return sequence; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new MultiChannelSpguOutputImpedanceSetup(this);
        }
    }
}
