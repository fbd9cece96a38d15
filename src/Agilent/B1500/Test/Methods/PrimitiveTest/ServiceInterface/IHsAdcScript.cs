namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Script-capable high-speed converter: one averaging setting per mode.
    /// </summary>
    public interface IHsAdcScript
    {
        // --- PUBLISHED PROPERTIES ---
        IHsAdcAutoAveragingScript Auto { get; }
        IHsAdcManualAveragingScript Manual { get; }
        IHsAdcPlcAveragingScript Plc { get; }
        IHsAdcTimeAveragingScript Time { get; }
    }
}
