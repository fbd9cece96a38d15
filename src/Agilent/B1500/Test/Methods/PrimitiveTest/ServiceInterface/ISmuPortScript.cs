namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Script-capable SMU port whose unit may be a script.
    /// </summary>
    public interface ISmuPortScript : IChannelUnitPortScript
    {
    }
}
