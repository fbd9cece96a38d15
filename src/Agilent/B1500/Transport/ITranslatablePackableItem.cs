namespace Agilent.B1500.Transport
{
    /// <summary>
    /// A packable entry whose stored names go through translations when unpacked.
    /// </summary>
    public interface ITranslatablePackableItem : IPackableItem
    {
        // --- PUBLISHED METHODS ---

        void Unpack(IParameterPack package, int index, TranslationSet translations);
    }
}
