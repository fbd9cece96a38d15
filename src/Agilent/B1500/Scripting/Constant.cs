using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Scripting
{
    /// <summary>
    /// A named value of a script context: a number, a vector, a string or a descriptor.
    /// </summary>
    public class Constant : IdentifiableScriptObject
    {
        private readonly object value;

        // --- CONSTRUCTORS ---

        public Constant(string name, double value)
            : this(name, (object)new NumericType(value))
        {
        }

        public Constant(string name, IQualifiedDouble value)
            : this(name, (object)new NumericType(value))
        {
        }

        public Constant(string name, VectorDataType value)
            : this(name, (object)value)
        {
        }

        public Constant(string name, string value)
            : this(name, (object)value)
        {
        }

        public Constant(string name, IDescriptor value)
            : this(name, (object)value)
        {
        }

        private Constant(string name, object value)
            : base(name)
        {
            Throw.ForNull(value);
            this.value = value;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// A NumericType, a VectorDataType, a string or an IDescriptor.
        /// </summary>
        public object Value
        {
            get { return value; }
        }

        // --- INTERNAL METHODS ---

        internal override object GetValue(ScriptContext context)
        {
            return value;
        }
    }
}
