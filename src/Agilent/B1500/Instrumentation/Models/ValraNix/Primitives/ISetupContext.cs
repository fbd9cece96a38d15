namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The context a setup is made in: the configuration of the instrument it is meant for.
    /// </summary>
    public interface ISetupContext
    {
        // --- PUBLISHED PROPERTIES ---

        InstrumentConfiguration Configuration { get; }
    }
}
