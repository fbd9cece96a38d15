using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The configuration of an instrument: its mainframe and the map of its installed units.
    /// </summary>
    public class InstrumentConfiguration
    {
        // --- PRIVATE FIELDS ---

        private readonly MainFrame mainFrame;
        private readonly ModuleMap map;

        // --- CONSTRUCTORS ---

        public InstrumentConfiguration(MainFrame mainFrame, ModuleMap map)
        {
            Throw.ForNull(mainFrame);
            Throw.ForNull(map);
            this.mainFrame = mainFrame;
            this.map = map;
        }

        // --- PUBLISHED PROPERTIES ---

        public MainFrame MainFrame
        {
            get { return mainFrame; }
        }

        public ModuleMap Map
        {
            get { return map; }
        }
    }
}
