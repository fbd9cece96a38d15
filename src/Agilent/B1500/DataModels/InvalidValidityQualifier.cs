namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// Marks a qualified value as invalid, such as the NaN that fills a missing sample.
    /// </summary>
    public class InvalidValidityQualifier : IValidityQualifier
    {
        // --- PUBLISHED PROPERTIES ---

        public bool IsValid
        {
            get { return false; }
        }
    }
}
