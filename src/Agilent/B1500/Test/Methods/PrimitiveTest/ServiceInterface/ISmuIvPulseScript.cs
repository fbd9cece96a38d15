namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Script-capable SMU pulse holding a current and a voltage variant.
    /// </summary>
    public interface ISmuIvPulseScript
    {
        // --- PUBLISHED PROPERTIES ---
        ISmuIPulseScript IPulse { get; }
        ISmuVPulseScript VPulse { get; }
    }
}
