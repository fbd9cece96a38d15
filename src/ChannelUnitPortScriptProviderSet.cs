/*
 * Supplies the port setup providers for script use: an SMU provider and an SPGU provider in one
 * static array that GetProviders returns to every instance.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class ChannelUnitPortScriptProviderSet : ChannelUnitPortSetupProviderSet
  {
    protected override ChannelUnitPortSetupProvider[] GetProviders() { return scriptProviders; }
    private static readonly ChannelUnitPortSetupProvider[] scriptProviders = new ChannelUnitPortSetupProvider[] {
      new SmuPortScriptProvider(),
      new SpguPortScriptProvider(),
    };
  }
}
