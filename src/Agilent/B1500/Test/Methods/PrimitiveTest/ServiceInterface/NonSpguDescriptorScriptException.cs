using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when a unit script of an SPGU channel does not evaluate to an SPGU descriptor.
    /// </summary>
    public class NonSpguDescriptorScriptException : NlsException
    {
        // --- CONSTRUCTORS ---

        public NonSpguDescriptorScriptException(string script)
            : base(string.Format("Script {0} does not give an SPGU.", script))
        {
        }
    }
}
