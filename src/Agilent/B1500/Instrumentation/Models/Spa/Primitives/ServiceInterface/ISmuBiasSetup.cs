namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// The constant output of an SMU channel.
    /// </summary>
    public interface ISmuBiasSetup
    {
    }
}
