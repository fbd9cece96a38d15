using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Analysis.Methods
{
    /// <summary>
    /// One operation macro: ASSIGN defines the datum Name as the result of Procedure (an
    /// expression over the data before it); REMOVE (a null Procedure) drops the datum Name.
    /// </summary>
    public class MacroDefinition
    {
        private readonly string name;
        private readonly string procedure;


        // --- CONSTRUCTORS ---

        /// <summary>
        /// An ASSIGN, or a REMOVE when procedure is null.
        /// </summary>
        public MacroDefinition(string name, string procedure)
        {
            Throw.ForNull(name);
            this.name = name;
            this.procedure = procedure;
        }


        // --- PUBLISHED PROPERTIES ---

        public string Name
        {
            get { return name; }
        }


        /// <summary>
        /// The expression of an ASSIGN; null for a REMOVE.
        /// </summary>
        public string Procedure
        {
            get { return procedure; }
        }


        public bool IsRemove
        {
            get { return procedure == null; }
        }


        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The macro as a name of a script context that stands for the value of its procedure
        /// (for an ASSIGN).
        /// </summary>
        public FunctionMacro ToFunctionMacro()
        {
            return new FunctionMacro(name, procedure);
        }
    }
}
