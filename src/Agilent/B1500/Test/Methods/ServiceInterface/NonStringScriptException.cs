using System;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.ServiceInterface
{
    /// <summary>
    /// A script that does not evaluate to a string; Script holds the script text.
    /// </summary>
    public class NonStringScriptException : NlsException
    {
        private readonly string script;

        // --- CONSTRUCTORS ---

        public NonStringScriptException(string script)
            : this(script, null)
        {
        }

        public NonStringScriptException(string script, Exception inner)
            : base("The script does not evaluate to a string: " + script, inner)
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
