using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The enable mode of the I/V-t sampling stop condition is not one of its options.
    /// </summary>
    public class IvtSamplingStopConditionEnableModeOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public IvtSamplingStopConditionEnableModeOutOfOptionsException(string value, IDescriptorSet options)
            : base("stop condition enable mode", value, options)
        {
        }

        public IvtSamplingStopConditionEnableModeOutOfOptionsException(IDescriptor value, IDescriptorSet options)
            : this(value == null ? null : value.Name, options)
        {
        }
    }
}
