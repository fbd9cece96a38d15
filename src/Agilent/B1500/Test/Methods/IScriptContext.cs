using Agilent.B1500.DataModels;
using Agilent.B1500.Scripting;

namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// The names that scripts can use (test variables, measured vectors, operation macros) and
    /// the evaluation of script text against them.
    /// </summary>
    public interface IScriptContext
    {
        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Adds a named object, replacing one of the same name.
        /// </summary>
        void Add(IdentifiableScriptObject item);

        /// <summary>
        /// Parses the text into an expression bound to this context.
        /// </summary>
        Expression Parse(string text);

        /// <summary>
        /// Throws NonNumericScriptException when the text is not an expression of a number.
        /// </summary>
        IQualifiedDouble EvaluateAsNumeric(string text);

        /// <summary>
        /// Throws NonStringScriptException when the text is not an expression of a string.
        /// </summary>
        string EvaluateAsString(string text);

        /// <summary>
        /// A descriptor held by a name of this context, or a string naming one; otherwise
        /// NonDescriptorScriptException.
        /// </summary>
        IDescriptor EvaluateAsDescriptor(string text);
    }
}
