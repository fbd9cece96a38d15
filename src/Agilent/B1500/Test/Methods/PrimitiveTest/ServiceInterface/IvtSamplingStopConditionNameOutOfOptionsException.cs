using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The monitored datum of the I/V-t sampling stop condition is not one of the data names.
    /// </summary>
    public class IvtSamplingStopConditionNameOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public IvtSamplingStopConditionNameOutOfOptionsException(string value, IDescriptorSet options)
            : base("stop condition datum", value, options)
        {
        }
    }
}
