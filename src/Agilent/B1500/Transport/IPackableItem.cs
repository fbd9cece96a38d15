namespace Agilent.B1500.Transport
{
    /// <summary>
    /// An entry of a list that packs under the list's keys with its own index.
    /// </summary>
    public interface IPackableItem
    {
        // --- PUBLISHED METHODS ---

        void Pack(IParameterPack package, int index);

        void Unpack(IParameterPack package, int index);
    }
}
