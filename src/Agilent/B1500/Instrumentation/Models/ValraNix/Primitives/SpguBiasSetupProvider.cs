/*
 * Hands SPGU bias setups to a derived factory: CanCreate claims only SPGU descriptors, and
 * CreateSetup checks the context, narrows the descriptor with Setup.AsUnit and passes both to the
 * abstract Create.
 */
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Creates the bias setups of SPGUs: a voltage pulse bias for each.
    /// </summary>
    public abstract class SpguBiasSetupProvider : ChannelUnitBiasSetupProvider
    {
        // --- PUBLISHED METHODS ---

        public override bool CanCreate(ResourceDescriptor resDscr)
        {
            // An is test yields false for null, so a null descriptor is not claimed.
            return resDscr is SpguDescriptor;
        }

        public override ChannelUnitBiasSetup CreateSetup(ISetupContext context, ResourceDescriptor resDscr)
        {
            Throw.ForNull(context);
            return Create(context, Setup.AsUnit<SpguDescriptor>(resDscr));
        }

        // --- PROTECTED METHODS ---

        protected abstract ChannelUnitBiasSetup Create(ISetupContext context, SpguDescriptor spguDscr);
    }
}
