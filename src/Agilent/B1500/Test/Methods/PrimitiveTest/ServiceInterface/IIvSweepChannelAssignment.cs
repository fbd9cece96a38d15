using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A channel of an I/V sweep channel definition: the unit it is assigned to and the units it may take.
    /// </summary>
    public interface IIvSweepChannelAssignment
    {
        /// <summary>
        /// Unit of the channel; setting it to a unit outside Units throws ArgumentException.
        /// </summary>
        IResourceDescriptor Unit { get; set; }

        /// <summary>
        /// Units that the channel may take.
        /// </summary>
        IResourceDescriptorSet Units { get; }
    }
}
