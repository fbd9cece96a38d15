/*
 * Exposes each scriptable part of an I/V sweep as a get-only property typed by its own interface,
 * so callers reach a setting through that part's object.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The I/V sweep measurement function whose settings may be scripts.
    /// </summary>
    public interface IIvSweepScriptFunction
    {
        IMultiChannelPortScript Port { get; }
        /// <summary>
        /// Sweep, Pulse and Timing take the place of the Sampling part that the I/V-t sampling
        /// function has.
        /// </summary>
        IIvSweepSourceScript Sweep { get; }
        IMultiChannelBiasScript Bias { get; }
        ISmuIvPulseScript Pulse { get; }
        IIvSweepMonitorScript Monitor { get; }
        IIvSweepTimingScript Timing { get; }
        IAdcScript Adc { get; }
        IWaitTimeScript Wait { get; }
        IMultiChannelSpguScript Spgu { get; }
        ISelectorSemiconductorRelayScript SelectorRelay { get; }
    }
}
