using Agilent.B1500.DataModels;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The enable mode of the I/V-t sampling stop condition is not one of its options.
    /// </summary>
    public class IvtSamplingStopConditionEnableModeOutOfOptionsException : NlsException
    {
        // --- CONSTRUCTORS ---

        public IvtSamplingStopConditionEnableModeOutOfOptionsException(string value, IDescriptorSet options)
            : base("'" + value + "' is not an option of the stop condition enable mode.")
        {
            Value = value;
            Options = options;
        }


        public IvtSamplingStopConditionEnableModeOutOfOptionsException(IDescriptor value, IDescriptorSet options)
            : this(value == null ? null : value.Name, options)
        {
        }


        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The rejected value.
        /// </summary>
        public string Value { get; private set; }

        public IDescriptorSet Options { get; private set; }
    }
}
