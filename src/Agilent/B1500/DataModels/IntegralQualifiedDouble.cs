using System;

namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// A qualified double that holds a whole number: the value is rounded to the nearest integer
    /// (NaN and infinities stay as they are).
    /// </summary>
    public class IntegralQualifiedDouble : QualifiedDouble
    {
        // --- CONSTRUCTORS ---

        public IntegralQualifiedDouble(double value)
            : base(Math.Round(value), null)
        {
        }

        public IntegralQualifiedDouble(double value, IValidityQualifier qualifier)
            : base(Math.Round(value), qualifier)
        {
        }
    }
}
