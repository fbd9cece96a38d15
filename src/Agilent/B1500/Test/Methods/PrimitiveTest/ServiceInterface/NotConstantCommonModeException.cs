using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when a channel in COMMON mode is not a constant channel.
    /// </summary>
    public class NotConstantCommonModeException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public NotConstantCommonModeException(ResourceDescriptor unit)
            : base(string.Format("Channel {0} in COMMON mode must be a constant channel.", unit))
        {
        }
    }
}
