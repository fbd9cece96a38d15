namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// The measurement ranging of an SMU channel.
    /// </summary>
    public interface ISmuMonitorSetup
    {
    }
}
