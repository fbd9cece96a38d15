namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Script-capable SMU monitor holding a current and a voltage variant.
    /// </summary>
    public interface ISmuIvMonitorScript : IChannelUnitMonitorScript
    {
        // --- PUBLISHED PROPERTIES ---
        ISmuIMonitorScript IMonitor { get; }
        ISmuVMonitorScript VMonitor { get; }
    }
}
