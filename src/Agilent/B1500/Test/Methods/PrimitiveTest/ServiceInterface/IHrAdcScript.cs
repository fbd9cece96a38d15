namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Script-capable high-resolution converter: one integration-time setting per mode.
    /// </summary>
    public interface IHrAdcScript
    {
        // --- PUBLISHED PROPERTIES ---
        IHrAdcAutoIntegTimeScript Auto { get; }
        IHrAdcManualIntegTimeScript Manual { get; }
        IHrAdcPlcIntegTimeScript Plc { get; }
    }
}
