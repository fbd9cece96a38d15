using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives
{
    /// <summary>
    /// Translates the unit names of a package ("SMU1", "GNDU", "SPGU1" ...).
    /// </summary>
    public interface IUnitTranslator
    {
        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The unit of the given name; throws ArgumentException if the text names no unit.
        /// </summary>
        ResourceDescriptor Translate(string text);
    }
}
