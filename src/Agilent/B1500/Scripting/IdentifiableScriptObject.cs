using System;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Scripting
{
    /// <summary>
    /// A named object of a script context, such as a constant or a function macro.
    /// </summary>
    public abstract class IdentifiableScriptObject
    {
        private readonly string name;

        // --- CONSTRUCTORS ---

        protected IdentifiableScriptObject(string name)
        {
            Throw.ForNull(name);
            this.name = name;
        }

        // --- PUBLISHED PROPERTIES ---

        public string Name
        {
            get { return name; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Throws ArgumentNullException for null and ArgumentException for a label that cannot
        /// name a user-defined object (see IsLabelOfUserDefinedObject), e.g. "1A" or "I D".
        /// </summary>
        public static void AssertLabelAsUserDefinedObject(string label)
        {
            Throw.ForNull(label);
            if (!IsLabelOfUserDefinedObject(label))
            {
                throw new ArgumentException("Not a valid name: " + label);
            }
        }

        // --- INTERNAL METHODS ---

        /// <summary>
        /// The value this name stands for in the context: a NumericType, a VectorDataType, a
        /// string or an IDescriptor.
        /// </summary>
        internal abstract object GetValue(ScriptContext context);

        // --- PRIVATE METHODS ---

        /// <summary>
        /// True when the label can name a user-defined object: a letter or '_' followed by
        /// letters, digits or '_'.
        /// </summary>
        private static bool IsLabelOfUserDefinedObject(string label)
        {
            if (string.IsNullOrEmpty(label) || !(char.IsLetter(label[0]) || label[0] == '_'))
            {
                return false;
            }
            foreach (char c in label)
            {
                if (!(char.IsLetterOrDigit(c) || c == '_'))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
