/*
 * Wraps one qualified double as a script's scalar value; a plain double is first turned into a
 * full-scale qualified double, and ToString forwards to the wrapped value.
 */
using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Scripting
{
    /// <summary>
    /// A scalar number of a script (rank 0).
    /// </summary>
    public class NumericType
    {
        private readonly IQualifiedDouble value;

        // --- CONSTRUCTORS ---

        public NumericType(IQualifiedDouble value)
        {
            Throw.ForNull(value);
            this.value = value;
        }

        /// <summary>
        /// A plain double goes through the other constructor, so both paths share the same null
        /// check and storage.
        /// </summary>
        public NumericType(double value)
            : this(new FullScaleQualifiedDouble(value))
        {
        }

        // --- PUBLISHED PROPERTIES ---

        public IQualifiedDouble Value
        {
            get { return value; }
        }

        // --- PUBLISHED METHODS ---

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
