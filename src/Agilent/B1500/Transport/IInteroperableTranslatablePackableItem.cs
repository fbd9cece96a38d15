using Agilent.B1500.Instrumentation.Models.Spa.Primitives;

namespace Agilent.B1500.Transport
{
    /// <summary>
    /// A translatable packable entry that also takes the mainframe's parameter translators, so
    /// packages of another mainframe model can be read.
    /// </summary>
    public interface IInteroperableTranslatablePackableItem : ITranslatablePackableItem
    {
        // --- PUBLISHED METHODS ---

        void Unpack(IParameterPack package, int index, TranslationSet translations, IParameterTranslatorSet translators);
    }
}
