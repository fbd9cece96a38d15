namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The I/V-t sampling measurement function whose settings may be scripts.
    /// </summary>
    public interface IIvtSamplingScriptFunction
    {
        IMultiChannelPortScript Port { get; }
        ISmuSamplingScript Sampling { get; }
        IMultiChannelBiasScript Bias { get; }
        IIvtSamplingMonitorScript Monitor { get; }
        IAdcScript Adc { get; }
        IWaitTimeScript Wait { get; }
        IMultiChannelSpguScript Spgu { get; }
        ISelectorSemiconductorRelayScript SelectorRelay { get; }
    }
}
