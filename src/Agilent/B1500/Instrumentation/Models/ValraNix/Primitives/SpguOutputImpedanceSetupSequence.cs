/*
 * Specializes the generic SPGU setup sequence for output impedance setups, supplying how to make a
 * default entry for an SPGU and how to read back the SPGU an entry belongs to; Clone goes through
 * the copy constructor.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The output impedance setups of the SPGU channels, in channel order.
    /// </summary>
    public class SpguOutputImpedanceSetupSequence : SpguSetupSequence<SpguOutputImpedanceSetup>
    {
        // --- CONSTRUCTORS ---

        public SpguOutputImpedanceSetupSequence()
        {
        }

        public SpguOutputImpedanceSetupSequence(SpguOutputImpedanceSetup[] setups)
            : base(setups)
        {
        }

        public SpguOutputImpedanceSetupSequence(SpguOutputImpedanceSetupSequence x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguOutputImpedanceSetupSequence(this);
        }

        // --- PROTECTED METHODS ---

        protected override SpguOutputImpedanceSetup Create(ISetupContext context, SpguDescriptor spguDscr)
        {
            // A new entry starts at the 50 ohm mode, OutputImpedanceMode.Low, as set by its
            // constructor.
            return new SpguOutputImpedanceSetup(context, spguDscr);
        }

        protected override SpguDescriptor UnitOf(SpguOutputImpedanceSetup setup)
        {
            return setup.SpguDscr;
        }
    }
}
