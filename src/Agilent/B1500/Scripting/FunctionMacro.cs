using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Scripting
{
    /// <summary>
    /// A named procedure of a script context (an operation macro): its name stands for the value
    /// of the procedure, evaluated in the context where the name is used.
    /// </summary>
    public class FunctionMacro : IdentifiableScriptObject
    {
        private readonly string procedure;

        // --- CONSTRUCTORS ---

        public FunctionMacro(string name, string procedure)
            : base(name)
        {
            Throw.ForNull(procedure);
            this.procedure = procedure;
        }

        // --- PUBLISHED PROPERTIES ---

        public string Procedure
        {
            get { return procedure; }
        }

        // --- INTERNAL METHODS ---

        internal override object GetValue(ScriptContext context)
        {
            return context.EvaluateMacro(this);
        }
    }
}
