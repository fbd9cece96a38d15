namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// A named measured or computed datum with its physical unit.
    /// </summary>
    public interface IDatumDescriptor : IDescriptor
    {
        // --- PUBLISHED PROPERTIES ---

        PhysicalUnit Unit { get; }
    }
}
