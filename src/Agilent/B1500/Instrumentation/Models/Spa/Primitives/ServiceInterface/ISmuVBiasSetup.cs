namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// The constant voltage output of an SMU channel.
    /// </summary>
    public interface ISmuVBiasSetup : ISmuBiasSetup
    {
    }
}
