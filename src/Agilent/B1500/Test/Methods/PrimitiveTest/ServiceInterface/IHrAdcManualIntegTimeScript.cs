namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Manual integration-time setting whose coefficient may be a script.
    /// </summary>
    public interface IHrAdcManualIntegTimeScript : IHrAdcIntegTimeScript
    {
    }
}
