namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Script-capable wait-time settings.
    /// </summary>
    public interface IWaitTimeScript : IScript
    {
    }
}
