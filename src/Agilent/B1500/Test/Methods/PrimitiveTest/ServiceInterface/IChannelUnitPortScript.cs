namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Script-capable port setting of one channel unit.
    /// </summary>
    public interface IChannelUnitPortScript
    {
    }
}
