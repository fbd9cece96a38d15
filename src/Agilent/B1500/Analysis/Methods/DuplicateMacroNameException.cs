using Agilent.B1500.Nls;

namespace Agilent.B1500.Analysis.Methods
{
    /// <summary>
    /// Two operation macros, or a macro and a datum of the function, share a name.
    /// </summary>
    public class DuplicateMacroNameException : NlsException
    {
        // --- CONSTRUCTORS ---

        public DuplicateMacroNameException(string name)
            : base("The operation macro name '" + name + "' is used more than once.")
        {
        }
    }
}
