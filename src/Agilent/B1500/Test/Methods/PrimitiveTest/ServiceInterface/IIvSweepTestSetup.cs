namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// An I/V sweep setup: its measurement function, the channel definition bound to it and the
    /// optional data symbols.
    /// </summary>
    public interface IIvSweepTestSetup
    {
        IIvSweepScriptFunction Function { get; }

        IIvSweepChannelDefinition ChannelDefinition { get; }

        IOptionalDataSymbolDefinition OptionalDataSymbolDefinition { get; }
    }
}
