namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// A sweep that follows the primary sweep by offset and ratio.
    /// </summary>
    public interface ISmuSynchronousSweepSetup
    {
    }
}
