using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.ServiceInterface
{
    /// <summary>
    /// A script that does not evaluate to a string.
    /// </summary>
    public class NonStringScriptException : NlsException
    {
        // --- CONSTRUCTORS ---

        public NonStringScriptException(string script)
            : base("The script does not evaluate to a string: " + script)
        {
        }
    }
}
