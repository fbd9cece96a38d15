namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Script-capable SMU bias holding a current and a voltage variant.
    /// </summary>
    public interface ISmuIvBiasScript : IChannelUnitBiasScript
    {
        // --- PUBLISHED PROPERTIES ---
        ISmuIBiasScript IBias { get; }
        ISmuVBiasScript VBias { get; }
    }
}
