namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// A named option, such as a mode, a unit or a datum; ToString gives the name.
    /// </summary>
    public interface IDescriptor
    {
        // --- PUBLISHED PROPERTIES ---

        string Name { get; }
    }
}
