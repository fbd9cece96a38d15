namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Auto integration-time setting whose coefficient may be a script.
    /// </summary>
    public interface IHrAdcAutoIntegTimeScript : IHrAdcIntegTimeScript
    {
    }
}
