/*
 * Sequence of channel-unit bias setups whose provider set is ChannelUnitBiasScriptProviderSet. The
 * interface indexer casts each entry to IChannelUnitBiasScript, so an entry of another type, such
 * as one passed in through the array constructor, makes it throw InvalidCastException.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class BiasScriptSequence : BiasSetupSequence, IBiasScriptSequence
  {
    public BiasScriptSequence() : base(new ChannelUnitBiasScriptProviderSet()) { }
    public BiasScriptSequence( ChannelUnitBiasSetup[] setups ) : base(setups, new ChannelUnitBiasScriptProviderSet()) { }
    protected BiasScriptSequence( BiasScriptSequence x ) : base(x) { }

    public override object Clone() { return new BiasScriptSequence(this); }

    IChannelUnitBiasScript IBiasScriptSequence.this[int index]
    {
      get { return (IChannelUnitBiasScript) base[index]; }
    }
  }
}
