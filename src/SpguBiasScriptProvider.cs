/*
 * Makes the inherited factory create an SpguVBiasScript for the given context and descriptor, so
 * Spgu bias setups can carry script text.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SpguBiasScriptProvider : SpguBiasSetupProvider
    {
        protected override ChannelUnitBiasSetup Create(ISetupContext context, SpguDescriptor spguDscr)
        {
            return new SpguVBiasScript(context, spguDscr);
        }

        public SpguBiasScriptProvider()
        {
        }
    }
}
