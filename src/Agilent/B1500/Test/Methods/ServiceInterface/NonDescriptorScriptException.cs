using System;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.ServiceInterface
{
    /// <summary>
    /// A script that does not evaluate to a descriptor; Script holds the script text.
    /// </summary>
    public class NonDescriptorScriptException : NlsException
    {
        private readonly string script;

        // --- CONSTRUCTORS ---

        public NonDescriptorScriptException(string script)
            : this(script, null)
        {
        }

        public NonDescriptorScriptException(string script, Exception inner)
            : base("The script does not evaluate to a descriptor: " + script, inner)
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
