using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// A setup context on a given instrument configuration; the host makes one for the configured
    /// instrument and puts it in Setup.GlobalContext.
    /// </summary>
    public class SetupContext : ISetupContext
    {
        // --- PRIVATE FIELDS ---

        private readonly InstrumentConfiguration configuration;

        // --- CONSTRUCTORS ---

        public SetupContext(InstrumentConfiguration configuration)
        {
            Throw.ForNull(configuration);
            this.configuration = configuration;
        }

        // --- PUBLISHED PROPERTIES ---

        public InstrumentConfiguration Configuration
        {
            get { return configuration; }
        }
    }
}
