using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface
{
    /// <summary>
    /// Names a unit (resource) of the instrument, e.g. "SMU1" or "SPGU1".
    /// </summary>
    public interface IResourceDescriptor : IDescriptor
    {
    }
}
