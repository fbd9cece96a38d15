using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The operation macro of the datum that the stop condition monitors has no usable rank.
    /// </summary>
    public class InvalidFunctionOfIvtSamplingStopConditionException : NlsException
    {
        // --- CONSTRUCTORS ---

        public InvalidFunctionOfIvtSamplingStopConditionException()
            : base("The operation macro of the monitored datum cannot be used by the stop condition.")
        {
        }
    }
}
