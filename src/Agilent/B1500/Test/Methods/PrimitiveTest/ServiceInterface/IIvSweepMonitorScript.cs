namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The SMU monitors of an I/V sweep.
    /// </summary>
    public interface IIvSweepMonitorScript : IMultiChannelSmuMonitorScript
    {
    }
}
