/*
 * Hands SPGU port setups to a derived factory: CanCreate claims only SPGU descriptors, and
 * CreateSetup checks the context, narrows the descriptor with Setup.AsUnit and passes both to the
 * abstract Create.
 */
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Creates the port setups of SPGUs.
    /// </summary>
    public abstract class SpguPortSetupProvider : ChannelUnitPortSetupProvider
    {
        // --- PUBLISHED METHODS ---

        public override bool CanCreate(ResourceDescriptor resDscr)
        {
            return resDscr is SpguDescriptor;
        }

        public override ChannelUnitPortSetup CreateSetup(ISetupContext context, ResourceDescriptor resDscr)
        {
            // The context is checked here, before the descriptor is narrowed or any setup is
            // built.
            Throw.ForNull(context);
            return Create(context, Setup.AsUnit<SpguDescriptor>(resDscr));
        }

        // --- PROTECTED METHODS ---

        protected abstract ChannelUnitPortSetup Create(ISetupContext context, SpguDescriptor spguDscr);
    }
}
