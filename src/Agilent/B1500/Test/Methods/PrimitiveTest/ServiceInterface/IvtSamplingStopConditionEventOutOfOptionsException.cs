using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The event of the I/V-t sampling stop condition is not one of its options.
    /// </summary>
    public class IvtSamplingStopConditionEventOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public IvtSamplingStopConditionEventOutOfOptionsException(string value, IDescriptorSet options)
            : base("stop condition event", value, options)
        {
        }
    }
}
