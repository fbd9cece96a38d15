namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// PLC integration-time setting whose coefficient may be a script.
    /// </summary>
    public interface IHrAdcPlcIntegTimeScript : IHrAdcIntegTimeScript
    {
    }
}
