namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// A voltage sweep that follows the primary sweep.
    /// </summary>
    public interface ISmuSynchronousVSweepSetup : ISmuSynchronousSweepSetup
    {
    }
}
