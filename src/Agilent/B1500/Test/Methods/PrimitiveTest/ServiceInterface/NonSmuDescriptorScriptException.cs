using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when a unit script of an SMU channel does not evaluate to an SMU descriptor.
    /// </summary>
    public class NonSmuDescriptorScriptException : NlsException
    {
        // --- CONSTRUCTORS ---

        public NonSmuDescriptorScriptException(string script)
            : base(string.Format("Script {0} does not give an SMU.", script))
        {
        }
    }
}
