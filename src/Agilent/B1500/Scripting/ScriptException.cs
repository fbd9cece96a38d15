using Agilent.B1500.Nls;

namespace Agilent.B1500.Scripting
{
    /// <summary>
    /// A script that cannot be parsed or evaluated: a syntax error, an unknown name or operands
    /// of the wrong kind.
    /// </summary>
    public class ScriptException : NlsException
    {
        // --- CONSTRUCTORS ---

        public ScriptException(string message)
            : base(message)
        {
        }
    }
}
