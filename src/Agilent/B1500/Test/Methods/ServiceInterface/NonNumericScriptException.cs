using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.ServiceInterface
{
    /// <summary>
    /// A script that does not evaluate to a number.
    /// </summary>
    public class NonNumericScriptException : NlsException
    {
        // --- CONSTRUCTORS ---

        public NonNumericScriptException(string script)
            : base("The script does not evaluate to a number: " + script)
        {
        }
    }
}
