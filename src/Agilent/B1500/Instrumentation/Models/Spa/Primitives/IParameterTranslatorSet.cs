namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives
{
    /// <summary>
    /// Turns package values written on some mainframe model into this program's descriptors.
    /// </summary>
    public interface IParameterTranslatorSet
    {
        // --- PUBLISHED PROPERTIES ---

        IUnitTranslator Unit { get; }

        ISmuMonitorSetupTranslator SmuMonitorSetup { get; }
    }
}
