/*
 * Builds SMU bias setups: CanCreate accepts any SmuDescriptor, and CreateSetup checks the context,
 * converts the descriptor with Setup.AsUnit and passes both to a subclass's Create, which picks
 * the setup class.
 */
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Creates the bias setups of SMUs; a subclass says which setup class.
    /// </summary>
    public abstract class SmuIvBiasSetupProvider : ChannelUnitBiasSetupProvider
    {
        // --- PUBLISHED METHODS ---
        public override bool CanCreate(ResourceDescriptor resDscr)
        {
            // True for subclasses of SmuDescriptor too, and false for null.
            return resDscr is SmuDescriptor;
        }

        public override ChannelUnitBiasSetup CreateSetup(ISetupContext context, ResourceDescriptor resDscr)
        {
            // The context is checked before the descriptor is converted, so a null context fails
            // first.
            Throw.ForNull(context);
            return Create(context, Setup.AsUnit<SmuDescriptor>(resDscr));
        }

        // --- PROTECTED METHODS ---
        protected abstract ChannelUnitBiasSetup Create(ISetupContext context, SmuDescriptor smuDscr);
    }
}
