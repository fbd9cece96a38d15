namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The SMU monitors of an I/V-t sampling.
    /// </summary>
    public interface IIvtSamplingMonitorScript : IMultiChannelSmuMonitorScript
    {
    }
}
