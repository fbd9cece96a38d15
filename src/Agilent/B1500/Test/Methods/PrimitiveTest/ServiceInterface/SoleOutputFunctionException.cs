using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when two channels have an output function that only one channel may have.
    /// </summary>
    public class SoleOutputFunctionException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public SoleOutputFunctionException(IDescriptor function, ResourceDescriptor unit1, ResourceDescriptor unit2)
            : base(string.Format("Only one channel may have output function {0}: {1} and {2} both have it.",
                function, unit1, unit2))
        {
        }
    }
}
