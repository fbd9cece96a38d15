using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Base of the errors that a channel definition raises when its channels do not hold together.
    /// </summary>
    public class ChannelDefinitionException : NlsException
    {
        // --- CONSTRUCTORS ---

        public ChannelDefinitionException(string message)
            : base(message)
        {
        }
    }
}
