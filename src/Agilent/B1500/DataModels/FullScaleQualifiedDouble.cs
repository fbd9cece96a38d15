namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// A qualified double that keeps its value as given.
    /// </summary>
    public class FullScaleQualifiedDouble : QualifiedDouble
    {
        // --- CONSTRUCTORS ---

        public FullScaleQualifiedDouble(double value)
            : base(value, null)
        {
        }

        public FullScaleQualifiedDouble(double value, IValidityQualifier qualifier)
            : base(value, qualifier)
        {
        }
    }
}
