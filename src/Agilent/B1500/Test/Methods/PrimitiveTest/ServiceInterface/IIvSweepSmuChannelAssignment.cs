namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// An SMU channel of an I/V sweep channel definition.
    /// </summary>
    public interface IIvSweepSmuChannelAssignment : IIvSweepChannelAssignment
    {
    }
}
