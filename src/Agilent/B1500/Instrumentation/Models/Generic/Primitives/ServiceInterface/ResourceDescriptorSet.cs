using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface
{
    /// <summary>
    /// An ordered set of resource (unit) descriptors.
    /// </summary>
    public class ResourceDescriptorSet : DescriptorSet, IResourceDescriptorSet
    {
    }
}
