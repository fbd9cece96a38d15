namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// A context with no instrument: a mainframe without model name and no installed unit.
    /// </summary>
    public class NullSetupContext : ISetupContext
    {
        // --- PRIVATE FIELDS ---

        private readonly InstrumentConfiguration configuration;

        // --- CONSTRUCTORS ---

        public NullSetupContext()
        {
            configuration = new InstrumentConfiguration(new MainFrame(string.Empty, false), new ModuleMap());
        }

        // --- PUBLISHED PROPERTIES ---

        public InstrumentConfiguration Configuration
        {
            get { return configuration; }
        }
    }
}
