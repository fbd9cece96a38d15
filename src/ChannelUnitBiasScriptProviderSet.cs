/*
 * Supplies the bias setup providers for script use: an SMU IV provider and an SPGU provider, held
 * in one static array that GetProviders returns to every instance.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class ChannelUnitBiasScriptProviderSet : ChannelUnitBiasSetupProviderSet
  {
    protected override ChannelUnitBiasSetupProvider[] GetProviders() { return scriptProviders; }
    private static readonly ChannelUnitBiasSetupProvider[] scriptProviders = new ChannelUnitBiasSetupProvider[] {
      new SmuIvBiasScriptProvider(),
      new SpguBiasScriptProvider(),
    };
  }
}
