using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives
{
    /// <summary>
    /// Translates the range boundaries of an SMU monitor setup.
    /// </summary>
    public interface ISmuMonitorSetupTranslator
    {
        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The current range of the given name, or null if the text names none.
        /// </summary>
        IDescriptor TranslateImRange(string text);

        /// <summary>
        /// The voltage range of the given name, or null if the text names none.
        /// </summary>
        IDescriptor TranslateVmRange(string text);
    }
}
