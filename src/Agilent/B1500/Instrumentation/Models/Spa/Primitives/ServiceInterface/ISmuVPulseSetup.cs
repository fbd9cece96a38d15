namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// The voltage pulse timing of an SMU channel.
    /// </summary>
    public interface ISmuVPulseSetup : ISmuPulseSetup
    {
    }
}
