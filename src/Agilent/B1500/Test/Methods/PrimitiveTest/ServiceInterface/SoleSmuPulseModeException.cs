using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when more than one SMU channel is in a pulse mode.
    /// </summary>
    public class SoleSmuPulseModeException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public SoleSmuPulseModeException(ResourceDescriptor unit1, ResourceDescriptor unit2)
            : base(string.Format("Only one SMU channel may be in pulse mode: {0} and {1} both are.", unit1, unit2))
        {
        }
    }
}
