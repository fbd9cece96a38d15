using System.Globalization;

namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// Base of the qualified doubles: a value and a validity qualifier; without a qualifier the
    /// value is valid.
    /// </summary>
    public abstract class QualifiedDouble : IQualifiedDouble
    {
        private readonly double value;
        private readonly IValidityQualifier qualifier;

        // --- CONSTRUCTORS ---

        protected QualifiedDouble(double value, IValidityQualifier qualifier)
        {
            this.value = value;
            this.qualifier = qualifier;
        }

        // --- PUBLISHED PROPERTIES ---

        public double Value
        {
            get { return value; }
        }

        public bool IsValid
        {
            get { return qualifier == null || qualifier.IsValid; }
        }

        // --- PUBLISHED METHODS ---

        public override string ToString()
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
