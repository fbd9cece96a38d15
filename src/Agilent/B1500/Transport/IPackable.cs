namespace Agilent.B1500.Transport
{
    /// <summary>
    /// A setting that stores itself into a parameter pack and restores itself from one.
    /// </summary>
    public interface IPackable
    {
        // --- PUBLISHED METHODS ---

        void Pack(IParameterPack package);

        void Unpack(IParameterPack package);
    }
}
