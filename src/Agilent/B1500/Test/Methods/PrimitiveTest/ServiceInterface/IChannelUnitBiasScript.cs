namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Script-capable bias setting of one channel unit.
    /// </summary>
    public interface IChannelUnitBiasScript
    {
    }
}
