using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave a sweep stop condition that is none of the allowed options.
    /// </summary>
    public class SmuSweepStopConditionOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public SmuSweepStopConditionOutOfOptionsException(string value, IDescriptorSet options)
            : base("sweep stop condition", value, options)
        {
        }
    }
}
