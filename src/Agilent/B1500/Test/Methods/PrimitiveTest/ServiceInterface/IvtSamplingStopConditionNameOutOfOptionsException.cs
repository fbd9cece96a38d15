using Agilent.B1500.DataModels;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The name (monitored datum) of the I/V-t sampling stop condition is not one of its options.
    /// </summary>
    public class IvtSamplingStopConditionNameOutOfOptionsException : NlsException
    {
        // --- CONSTRUCTORS ---

        public IvtSamplingStopConditionNameOutOfOptionsException(string value, IDescriptorSet options)
            : base("'" + value + "' is not an option of the stop condition name (monitored datum).")
        {
            Value = value;
            Options = options;
        }


        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The rejected value.
        /// </summary>
        public string Value { get; private set; }

        public IDescriptorSet Options { get; private set; }
    }
}
