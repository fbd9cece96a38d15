using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.ServiceInterface
{
    /// <summary>
    /// A script that does not evaluate to a descriptor.
    /// </summary>
    public class NonDescriptorScriptException : NlsException
    {
        // --- CONSTRUCTORS ---

        public NonDescriptorScriptException(string script)
            : base("The script does not evaluate to a descriptor: " + script)
        {
        }
    }
}
