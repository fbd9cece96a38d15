/*
 * Builds SMU monitor setups: CanCreate accepts any SmuDescriptor, and CreateSetup checks the
 * context, converts the descriptor with Setup.AsUnit and passes both to the Create of a subclass,
 * which picks the setup class.
 */
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Creates the monitor setups of SMUs; a subclass says which setup class.
    /// </summary>
    public abstract class SmuIvMonitorSetupProvider : ChannelUnitMonitorSetupProvider
    {
        // --- PUBLISHED METHODS ---
        public override bool CanCreate(ResourceDescriptor resDscr)
        {
            // True for subclasses of SmuDescriptor too, and false for null.
            return resDscr is SmuDescriptor;
        }

        public override ChannelUnitMonitorSetup CreateSetup(ISetupContext context, ResourceDescriptor resDscr)
        {
            // A null context fails here, before the descriptor is looked at.
            Throw.ForNull(context);
            return Create(context, Setup.AsUnit<SmuDescriptor>(resDscr));
        }

        // --- PROTECTED METHODS ---
        protected abstract ChannelUnitMonitorSetup Create(ISetupContext context, SmuDescriptor smuDscr);
    }
}
