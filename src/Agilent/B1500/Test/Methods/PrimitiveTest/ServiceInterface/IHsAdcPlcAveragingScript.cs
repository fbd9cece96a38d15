namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// PLC averaging setting whose coefficient may be a script.
    /// </summary>
    public interface IHsAdcPlcAveragingScript : IHsAdcAveragingScript
    {
    }
}
