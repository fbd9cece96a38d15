using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.ServiceInterface
{
    /// <summary>
    /// A script that does not evaluate to a number; Script holds the script text.
    /// </summary>
    public class NonNumericScriptException : NlsException
    {
        private readonly string script;

        // --- CONSTRUCTORS ---

        public NonNumericScriptException(string script)
            : base("The script does not evaluate to a number: " + script)
        {
            this.script = script;
        }

        // --- PUBLISHED PROPERTIES ---

        public string Script
        {
            get { return script; }
        }
    }
}
