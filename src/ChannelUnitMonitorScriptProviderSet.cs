/*
 * Supplies the monitor setup providers for script use; the static array holds a single SMU IV
 * provider and is shared by every instance through GetProviders.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class ChannelUnitMonitorScriptProviderSet : ChannelUnitMonitorSetupProviderSet
  {
    protected override ChannelUnitMonitorSetupProvider[] GetProviders() { return scriptProviders; }
    private static readonly ChannelUnitMonitorSetupProvider[] scriptProviders = new ChannelUnitMonitorSetupProvider[] {
      new SmuIvMonitorScriptProvider(),
    };
  }
}
