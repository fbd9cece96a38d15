namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// A context with no instrument: a mainframe without model name and no installed unit.
    /// </summary>
    public class NullSetupContext : SetupContext
    {
        // --- CONSTRUCTORS ---

        public NullSetupContext()
            : base(new InstrumentConfiguration(new MainFrame(string.Empty, false), new ModuleMap()))
        {
        }
    }
}
