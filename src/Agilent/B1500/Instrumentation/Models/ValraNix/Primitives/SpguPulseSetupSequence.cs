/*
 * Specializes the generic SPGU setup sequence for pulse setups, supplying how to make a default
 * entry for an SPGU and how to read back the SPGU an entry belongs to; Clone goes through the copy
 * constructor.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The pulse setups of the SPGU channels, in channel order.
    /// </summary>
    public class SpguPulseSetupSequence : SpguSetupSequence<SpguPulseSetup>
    {
        // --- CONSTRUCTORS ---

        public SpguPulseSetupSequence()
        {
        }

        public SpguPulseSetupSequence(SpguPulseSetup[] setups)
            : base(setups)
        {
        }

        public SpguPulseSetupSequence(SpguPulseSetupSequence x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguPulseSetupSequence(this);
        }

        // --- PROTECTED METHODS ---

        protected override SpguPulseSetup Create(ISetupContext context, SpguDescriptor spguDscr)
        {
            // This constructor also builds a primary source bound to the same SPGU; the pulse type
            // starts 2-level.
            return new SpguPulseSetup(context, spguDscr);
        }

        protected override SpguDescriptor UnitOf(SpguPulseSetup setup)
        {
            return setup.SpguDscr;
        }
    }
}
