namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// An I/V-t sampling setup: its measurement function, the channel definition bound to it, the
    /// optional data symbols and the stop condition.
    /// </summary>
    public interface IIvtSamplingTestSetup
    {
        IIvtSamplingScriptFunction Function { get; }

        IIvtSamplingChannelDefinition ChannelDefinition { get; }

        IOptionalDataSymbolDefinition OptionalDataSymbolDefinition { get; }

        IIvtSamplingStopConditionScript StopConditionScript { get; }
    }
}
