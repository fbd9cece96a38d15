using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when no channel of a channel definition has an output function that must be assigned.
    /// </summary>
    public class MandatoryOutputFunctionException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public MandatoryOutputFunctionException(IDescriptor function)
            : base(string.Format("A channel with output function {0} is required.", function))
        {
        }
    }
}
