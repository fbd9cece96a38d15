namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// A double value with its validity.
    /// </summary>
    public interface IQualifiedDouble
    {
        // --- PUBLISHED PROPERTIES ---

        double Value { get; }

        bool IsValid { get; }
    }
}
