namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The SMU monitors of a measurement, one per channel.
    /// </summary>
    public interface IMultiChannelSmuMonitorScript
    {
        IMonitorScriptSequence Sequence { get; }
    }
}
